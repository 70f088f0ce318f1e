using System;
using UnityEngine;

/// <summary>
/// Persisted save data for time-based features; every mutator calls TimeMng.Save so the change
/// survives a restart.
/// </summary>
[System.Serializable]
public class TimeInfo : VersionSave
{
    DateTime ticketTime;

    DateTime matDisStartTime;
    TimeSpan matDisTimeInterval;
    float matDisPercent;

    DateTime lastFindTime;
    /// <summary>
    /// -1 means no cost has been set yet; FindCost exposes it unchanged.
    /// </summary>
    int findCost=-1;

    DateTime prevEventTime;


    #region 이벤트
    public void ChangeEventTime()
    {
        prevEventTime = System.DateTime.Now;

        Singleton<TimeMng>.Instance.Save();

    }

    public bool CanEvent()
    {
        // Compares calendar dates only, so the event reopens at local midnight rather than 24
        // hours after the last one.
        if (prevEventTime.Date == System.DateTime.Now.Date)
            return false;

        return true;
    }
    #endregion


    #region 표
    /// <summary>
    /// 표 획득후 시간 갱신
    /// </summary>
    public void ChangeTicketTime()
    {
        ticketTime = System.DateTime.Now;

        Singleton<TimeMng>.Instance.Save();
    }

    /// <summary>
    /// 현재 획득량 반환, 보유석은 최대 15
    /// </summary>
    public int GetTicketCount()
    {
        TimeSpan time = Singleton<TimeMng>.Instance.ticketTimeInterval;

        // Whole intervals elapsed since ticketTime; with a 10 minute interval and 35 minutes
        // passed, count is 3.
        int count = (int)(DateTime.Now.Subtract(ticketTime).TotalSeconds / time.TotalSeconds);

        // Advances ticketTime by the earned intervals only, keeping the 5 leftover minutes in the
        // example so partial progress is not lost; this runs before the caps, so intervals beyond
        // the caps are discarded.
        ticketTime = ticketTime.AddSeconds(time.TotalSeconds * count);

        // Caps regeneration at ticketLimit, then the check below caps the total held at 15.
        count = count > Singleton<TimeMng>.Instance.ticketLimit ? Singleton<TimeMng>.Instance.ticketLimit : count;

        int originTicket = Singleton<InventoryMng>.Instance.Value.Ticket;

        // With 13 tickets held and 4 earned, only 2 are granted.
        if (count + originTicket > 15)
        {
            count = 15 - originTicket;
        }
        // Negative when the player already holds more than 15, for example from other sources;
        // report 0 instead.
        if (count <= 0)
            return 0;

        return count;
    }

    /// <summary>
    /// 다음 표 획득까지 남은 시간
    /// </summary>
    public TimeSpan TicketTimeRemain()
    {
        TimeSpan time = Singleton<TimeMng>.Instance.ticketTimeInterval;
        // Goes negative once an interval has passed and GetTicketCount has not yet advanced
        // ticketTime.
        return time.Subtract(DateTime.Now.Subtract(ticketTime));
    }
    #endregion

    #region 발판 재료
    /// <summary>
    /// 재료 획득 시간 설정
    /// </summary>
    public void SetMatDisTime()
    {
        // Rerolls only after the current window has fully ended, so an upcoming or open window
        // keeps its values.
        if (NeedSetMat())
        {
            var disTime = Singleton<TimeMng>.Instance.disStartTimes;
            var disTimeInterval = Singleton<TimeMng>.Instance.disTimeIntervals;
            var disPercent = Singleton<TimeMng>.Instance.disPercents;

            // Random.Range with int arguments excludes the upper bound, so these pick indices 0-4,
            // 0-2 and 0-2; the disStartTimes, disTimeIntervals and disPercents arrays must have at
            // least that many entries.
            int startIndex = UnityEngine.Random.Range(0, 5);
            int intervalIndex = UnityEngine.Random.Range(0, 3);
            int percentIndex = UnityEngine.Random.Range(0, 3);

            matDisStartTime = DateTime.Now.Date.AddHours(disTime[startIndex]);
            matDisTimeInterval = new TimeSpan(disTimeInterval[intervalIndex], 0, 0);

            // If today's rolled window has already ended, the same hours are moved to tomorrow so
            // a future window is always stored.
            if (IsPassed())
                matDisStartTime = matDisStartTime.AddDays(1);

            matDisPercent = disPercent[percentIndex];

            Singleton<TimeMng>.Instance.Save();
        }
    }

    /// <summary>
    /// 다시 설정 필요한지 반환
    /// </summary>
    bool NeedSetMat()
    {
        if (IsPassed())
            return true;

        return false;
    }

    /// <summary>
    /// 획득 시간 배열 반환
    /// [날짜], [시작 오전/오후] ,[시작 시간] ,[종료 시], [획득율] 반환
    /// </summary>
    public int[] GetDisTime()
    {
        // Layout is [0]=0 today / 1 not today, [1]=PM flag, [2]=start hour, [3]=end hour,
        // [4]=percent.
        int[] array = new int[5];

        var doneTime = matDisStartTime.Add(matDisTimeInterval);

        array[0] = matDisStartTime.Date == DateTime.Now.Date ? 0 : 1;

        // Hour 12 counts as AM here, so noon shows as 12 and 13 shows as 1.
        array[1] = matDisStartTime.Hour > 12 ? 1 : 0;

        array[2] = matDisStartTime.Hour - 12 * array[1];

        // End hour uses the start's AM/PM flag; a 10 to 14 window gives start 10 and end 14.
        array[3] = doneTime.Hour - 12 * array[1];

        // A 0.25 rate becomes 25; the cast truncates.
        array[4] = (int)(matDisPercent * 100);

        return array;
    }

    /// <summary>
    /// 재료 획득 시간이면 true 반환
    /// </summary>
    public bool IsDis()
    {
        // Both bounds are exclusive, so the exact start and end instants are outside the window.
        if (DateTime.Now > matDisStartTime && DateTime.Now < matDisStartTime.Add(matDisTimeInterval))
            return true;

        return false;
    }

    /// <summary>
    /// 획득 종료까지 남은 시간 반환
    /// </summary>
    public TimeSpan DisDoneInterval()
    {
        // Negative once the window has ended.
        return matDisStartTime.Add(matDisTimeInterval).Subtract(DateTime.Now);
    }

    /// <summary>
    /// 획득 시작 시간과의 차 반환
    /// </summary>
    public TimeSpan DisStartInterval()
    {
        // Negative once the window has started.
        return matDisStartTime.Subtract(DateTime.Now);
    }


    /// <summary>
    /// 지나간 날짜인지 체크용
    /// </summary>
    bool IsPassed()
    {
        if (matDisStartTime.Add(matDisTimeInterval) < DateTime.Now)
            return true;

        return false;
    }
    #endregion

    #region 찾기
    /// <summary>
    /// 찾기 가격 반환
    /// </summary>
    public int FindCost
    {
        get => findCost;
        set => findCost = value;
    }

    /// <summary>
    /// 대기 시간 지났는지 확인
    /// </summary>
    public bool CheckFindTime()
    {
        TimeSpan time = Singleton<TimeMng>.Instance.findInterval;

        // A default lastFindTime, year 1, makes the first check pass immediately.
        if (DateTime.Now.Subtract(lastFindTime) > time)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 남은 시간 반환
    /// </summary>
    public TimeSpan FindWaitTime()
    {
        TimeSpan time = Singleton<TimeMng>.Instance.findInterval;

        // Negative once the wait is over.
        return time.Subtract(DateTime.Now.Subtract(lastFindTime));
    }

    /// <summary>
    /// 시작 시간 갱신
    /// </summary>
    public void StartFindTime()
    {
        lastFindTime = DateTime.Now;

        Singleton<TimeMng>.Instance.Save();
    }

    /// <summary>
    /// 포기 시간 계산, 0초에서 포기 시간 만큼 보정
    /// </summary>
    public void GiveUpFindGame()
    {
        TimeSpan giveup = Singleton<TimeMng>.Instance.findGiveupInterval;

        // Backdates the start so the cooldown counts as already findGiveupInterval into its wait;
        // with a 30 minute wait and a 10 minute give-up, 20 minutes remain.
        lastFindTime = DateTime.Now.Subtract(giveup);

        Singleton<TimeMng>.Instance.Save();
    }

    /// <summary>
    /// find cost 저장
    /// </summary>
    public void ChangeFindCost(int cost)
    {
        findCost = cost;

        Singleton<TimeMng>.Instance.Save();
    }
    #endregion
}
