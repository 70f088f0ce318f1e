/*
 * Stores, for each of the four part-time jobs, the time the job started and the FriendType
 * assigned to it, and derives the job's state from those two values. Done checks and
 * remaining-time queries compare DateTime.Now with the start time, using the per-job interval held
 * by ParttimeDataMng. The Change and TimeToDone methods write a field and then call Save on that
 * same manager. The Friend properties resolve the stored type through MyFrdMng on every read.
 */
using System;

//아르바이트 관련 데이터

[Serializable]
public class ParttimeData : VersionSave
{
    /// <summary>
    /// A start time that was never set keeps the DateTime default, so the elapsed time is huge and
    /// the matching Done check returns true.
    /// </summary>
    DateTime babysitterTime;
    DateTime sandwichTime;
    DateTime deliveryTime;
    DateTime salonTime;

    /// <summary>
    /// Null means no friend is on that job; ParttimeOption opens character choice when the resolved
    /// Friend is null.
    /// </summary>
    FriendType? babysitterFrd;
    FriendType? sandwichFrd;
    FriendType? deliveryFrd;
    FriendType? salonFrd;

    public DateTime BabysitterTime { get => babysitterTime; }
    public DateTime SandwichTime { get => sandwichTime; }
    public DateTime DeliveryTime { get => deliveryTime; }
    public DateTime SalonTime { get => salonTime; }
    public Friend BabysitterFrd { get => Singleton<MyFrdMng>.Instance.Value.Get(babysitterFrd); }
    public Friend SandwichFrd { get => Singleton<MyFrdMng>.Instance.Value.Get(sandwichFrd); }
    public Friend DeliveryFrd { get => Singleton<MyFrdMng>.Instance.Value.Get(deliveryFrd); }
    public Friend SalonFrd { get => Singleton<MyFrdMng>.Instance.Value.Get(salonFrd); }

    /// <summary>
    /// Maps a status onto one of five cost tiers: below 40, 40–59, 60–79, 80–89, and 90 or more. A
    /// status of 75 returns cost[2]. The array needs at least five entries or the top tiers throw.
    /// </summary>
    public int ParttimeCost(int status)
    {
        int[] cost = Singleton<ParttimeDataMng>.Instance.parttimeCost;
        if (status < 40)
            return cost[0];
        else if (status < 60)
            return cost[1];
        else if (status < 80)
            return cost[2];
        else if (status < 90)
            return cost[3];
        else
            return cost[4];
    }

    /// <summary>
    /// The comparison is strict, so the job is not yet done when exactly the interval has elapsed.
    /// </summary>
    public bool BabysitterDone()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.babysitterInterval;
        return DateTime.Now.Subtract(babysitterTime) > t;
    }
    public void BabysitterTimeToDone()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.babysitterInterval;
        // Backdates the start by the interval plus one minute, so BabysitterDone is already true
        // and BabysitterRemain is about minus one minute.
        this.babysitterTime = DateTime.Now.Subtract(t.Add(new TimeSpan(0, 1, 0)));
        Singleton<ParttimeDataMng>.Instance.Save();
    }
    public void SandwichTimeToDone()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.sandwichInterval;
        this.sandwichTime = DateTime.Now.Subtract(t.Add(new TimeSpan(0, 1, 0)));
        Singleton<ParttimeDataMng>.Instance.Save();
    }
    public void SalonTimeToDone()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.salonInterval;
        this.salonTime = DateTime.Now.Subtract(t.Add(new TimeSpan(0, 1, 0)));
        Singleton<ParttimeDataMng>.Instance.Save();
    }
    public void DeliveryTimeToDone()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.deliveryInterval;
        this.deliveryTime = DateTime.Now.Subtract(t.Add(new TimeSpan(0, 1, 0)));
        Singleton<ParttimeDataMng>.Instance.Save();
    }

    public bool SandwichDone()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.sandwichInterval;
        return DateTime.Now.Subtract(sandwichTime) > t;
    }
    public bool DeliveryDone()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.deliveryInterval;
        return DateTime.Now.Subtract(deliveryTime) > t;
    }
    public bool SalonDone()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.salonInterval;
        return DateTime.Now.Subtract(salonTime) > t;
    }

    /// <summary>
    /// Interval minus elapsed time, turning negative once the job is done. With a 60-minute
    /// interval started 45 minutes ago it returns 15 minutes.
    /// </summary>
    public TimeSpan BabysitterRemain()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.babysitterInterval;
        return t.Subtract(DateTime.Now.Subtract(babysitterTime));

    }

    public TimeSpan SandwichRemain()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.sandwichInterval;
        return t.Subtract(DateTime.Now.Subtract(sandwichTime));
    }

    public TimeSpan DeliveryRemain()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.deliveryInterval;
        return t.Subtract(DateTime.Now.Subtract(deliveryTime));
    }

    public TimeSpan SalonRemain()
    {
        TimeSpan t = Singleton<ParttimeDataMng>.Instance.salonInterval;
        return t.Subtract(DateTime.Now.Subtract(salonTime));
    }


    /// <summary>
    /// Setting the start to now keeps the Done check false for a full interval.
    /// </summary>
    public void ChangeBabysitterTime()
    {
        this.babysitterTime = DateTime.Now;
        Singleton<ParttimeDataMng>.Instance.Save();
    }
    public void ChangeSandwichTime()
    {
        this.sandwichTime = DateTime.Now;
        Singleton<ParttimeDataMng>.Instance.Save();
    }
    public void ChangeDeliveryTime()
    {
        this.deliveryTime = DateTime.Now;
        Singleton<ParttimeDataMng>.Instance.Save();
    }
    public void ChangeSalonTime()
    {
        this.salonTime = DateTime.Now;
        Singleton<ParttimeDataMng>.Instance.Save();
    }

    /// <summary>
    /// Passing null clears the job's friend.
    /// </summary>
    public void ChangeBabysitterFrd(FriendType? type)
    {
        this.babysitterFrd = type;
        Singleton<ParttimeDataMng>.Instance.Save();
    }
    public void ChangeSandwichFrd(FriendType? type)
    {
        this.sandwichFrd = type;
        Singleton<ParttimeDataMng>.Instance.Save();
    }
    public void ChangeDeliveryFrd(FriendType? type)
    {
        this.deliveryFrd = type;
        Singleton<ParttimeDataMng>.Instance.Save();
    }
    public void ChangeSalonFrd(FriendType? type)
    {
        this.salonFrd = type;
        Singleton<ParttimeDataMng>.Instance.Save();
    }
}
