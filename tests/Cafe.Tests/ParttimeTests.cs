/*
 * Builds the part-time scene by hand and drives its boards through their public methods. OpenScene
 * runs the logo load, adds the owned friends and registers the friend page prefab. It then creates
 * the option, choice, work, done and ticket boards, two star displays and an ad manager, wires
 * them into a ParttimeMng and runs one frame. The tests check the shared part-time data, inventory
 * and time singletons and the object tree. Backdate moves a private start time into the past, so
 * elapsed job and ticket times need no waiting.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

/// <summary>J23 to J26: the part-time board, sending a friend, collecting, and finishing early with an ad.</summary>
public class ParttimeTests : GameTest
{
    /// <summary>
    /// Only OpenScene sets these, so tests that skip it (ticket earning, cost tiers, the full hour)
    /// must not touch them.
    /// </summary>
    ParttimeMng mng;
    ParttimeOption option;
    CharChoiceBoard choice;
    WorkBoard work;
    DoneBoard done;
    AdMobMng ad;
    Text ticketText;
    StarShow star1;

    /// <summary>
    /// Both are read from the singletons on every access, so they follow whatever StartLogo or a
    /// reload put there.
    /// </summary>
    static ParttimeData Data => Singleton<ParttimeDataMng>.Instance.Value;
    static Inventory Inv => Singleton<InventoryMng>.Instance.Value;

    static GameObject Child(Component parent, string name) => Ui(parent.transform, name);

    /// <summary>
    /// The Text goes on the object Child returns, so a test can read it through that name or keep
    /// the returned Text directly.
    /// </summary>
    static Text TextIn(Component parent, string name) => Child(parent, name).AddComponent<Text>();

    /// <summary>Sets a saved time, as if that much time had passed.</summary>
    static void Backdate(object save, string field, TimeSpan ago) =>
        save.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(save, DateTime.Now - ago);

    /// <summary>The logo's load, owned friends, then parttime_scene as it holds the objects this code looks up.</summary>
    void OpenScene(params FriendType[] owned)
    {
        // StartLogo comes first so the friend catalog and the owned-friend list are loaded before
        // the owned friends are added to it.
        StartLogo();
        foreach (var t in owned) Singleton<MyFrdMng>.Instance.Value.Add(Singleton<FriendMng>.Instance.Get(t));

        // The page is registered inactive and sized 1000 by 800, so a lookup by that path finds a
        // page with a known size.
        var page = new GameObject("PagesCharChoice");
        page.AddComponent<RectTransform>().sizeDelta = new Vector2(1000, 800);
        page.SetActive(false);
        Resources.Register("prefab/parttime/PagesCharChoice", page);

        option = new GameObject("Parttime").AddComponent<ParttimeOption>();
        choice = Child(option, "CharChoice").AddComponent<CharChoiceBoard>();
        // Note/Text is where J24 reads the job's requirement line.
        TextIn(Child(choice, "Note").transform, "Text");
        choice.sign = new SpriteAtlas();
        choice.needSelect = Child(choice, "NeedSelect");
        choice.needTicket = Child(choice, "NeedTicket");

        work = Child(option, "Work").AddComponent<WorkBoard>();
        // One labelled child per Parttime name; J23 reads the Delivery child's text for the time
        // left.
        foreach (var job in Enum.GetNames(typeof(Parttime))) TextIn(Child(work, job).transform, "Text");
        work.charPos = Child(work, "CharPos").transform;

        done = Child(option, "Done").AddComponent<DoneBoard>();
        done.charPos = Child(done, "Char").AddComponent<Image>();
        done.get = TextIn(done, "Get");
        done.lost = TextIn(done, "Lost");
        done.itemGet = Child(done, "ItemGet").transform;
        // Slots Items1 to Items3 hold 1, 2 and 3 Item images and start hidden; J25 reads the image
        // under the first child of itemGet.
        for (int n = 1; n <= 3; n++)
        {
            var slot = Child(done.itemGet, "Items" + n);
            for (int i = 0; i < n; i++) Child(slot.transform, "Item" + i).AddComponent<Image>();
            slot.SetActive(false);
        }
        // Pointing done at the choice board lets DoneBoard.Close bring the picker back, which J25
        // checks.
        done.charChoice = choice.gameObject;

        var ticket = Child(option, "Ticket").AddComponent<TicketGenerator>();
        ticketText = TextIn(ticket, "Count");

        // Star1 gets Info with Count then Status; J23 reads Info's first child as "1/" plus the
        // star limit.
        star1 = new GameObject("Star1").AddComponent<Image>().gameObject.AddComponent<StarShow>();
        var info = Child(star1, "Info");
        TextIn(info.transform, "Count");
        TextIn(info.transform, "Status");
        var star2 = new GameObject("Star2").AddComponent<Image>().gameObject.AddComponent<StarShow>();

        ad = new GameObject("AdMob").AddComponent<AdMobMng>();
        ad.adUnitId = "ca-app-pub-test/rewarded";
        // The work board holds the ad manager, and J23 checks that opening Delivery sets ad.option
        // to Parttime.Delivery.
        work.ad = ad;

        // The manager is created last, and every reference is in place before the one frame runs;
        // J23 checks what that frame leaves: boards hidden, 10 tickets shown, star sprite and
        // count filled.
        mng = new GameObject("ParttimeMng").AddComponent<ParttimeMng>();
        mng.input = new GameObject("Input").AddComponent<InputController>();
        mng.parttime = option;
        mng.charChoice = choice;
        mng.work = work;
        mng.ticket = ticket;
        mng.starShow1 = star1;
        mng.starShow2 = star2;
        Host.Frame();
    }

    /// <summary>
    /// Single throws unless exactly one face shows type t, so a friend listed twice fails the test
    /// here.
    /// </summary>
    GameObject Face(FriendType t) => choice.GetComponentsInChildren<FriendUI>().Single(f => f.info.Type == t).gameObject;

    /// <summary>
    /// A face is covered when its first child is tagged "inactive", and the cover's sprite name
    /// gives the reason ("notready", "nothappy", "already"); null means the friend can be picked.
    /// </summary>
    static string Cover(GameObject face) =>
        face.transform.childCount > 0 && face.transform.GetChild(0).tag == "inactive" ? face.transform.GetChild(0).GetComponent<Image>().sprite.name : null;

    [Fact]
    public void J23_BoardFillsAndEachJobButtonOpensTheBoardForItsState()
    {
        OpenScene(FriendType.Dog);
        Assert.False(choice.gameObject.activeSelf);
        Assert.False(work.gameObject.activeSelf);
        Assert.False(done.gameObject.activeSelf);
        // 10 is the first-run ticket count, also checked in StartTests.
        Assert.Equal("10", ticketText.text);
        Assert.Equal(Singleton<StoreMng>.Instance.Value.Star.Level.ToString(), star1.GetComponent<Image>().sprite.name);
        Assert.Equal("1/" + Singleton<StoreMng>.Instance.Value.Star.Limit, star1.transform.Find("Info").GetChild(0).GetComponent<Text>().text);

        option.LoadBabysitter();
        Assert.True(choice.gameObject.activeSelf);
        // The input action closes the choice board and the whole part-time option, so the test
        // reactivates the option before the next job.
        mng.input.action();
        Assert.False(choice.gameObject.activeSelf);
        Assert.False(option.gameObject.activeSelf);

        option.gameObject.SetActive(true);
        Data.ChangeDeliveryFrd(FriendType.Dog);
        // Started 30 seconds ago, so 59.5 minutes of the hour remain, and the text shows 60.
        Backdate(Data, "deliveryTime", TimeSpan.FromSeconds(30));
        option.LoadDelivery();
        Assert.True(work.transform.Find("Delivery").gameObject.activeSelf);
        Assert.Equal("돌아올 때까지\n60분 남았어요!", work.transform.Find("Delivery").GetComponentInChildren<Text>().text);
        Assert.Equal(Parttime.Delivery, ad.option);

        // At 61 minutes the job is over, so LoadDelivery opens the done board instead of the work
        // board.
        Backdate(Data, "deliveryTime", TimeSpan.FromMinutes(61));
        option.LoadDelivery();
        Assert.True(done.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(10, 35, 13)]  // one per 10 minutes
    [InlineData(0, 200, 10)]  // at most 10 at once
    [InlineData(13, 40, 15)]  // at most 15 held
    [InlineData(16, 30, 16)]  // more than 15 held already: none
    public void J23_TicketsEarnedSinceTheLastTime(int held, int minutes, int expected)
    {
        StartLogo();
        // Spending the 10 first-run tickets makes held the whole starting count.
        Inv.UseTicket(10);
        Inv.AddTicket(held);
        // Worked cases: 10 held plus 35 minutes gives three intervals, 13; 200 minutes from 0 is
        // capped at 10 earned; 13 plus four intervals stops at 15; 16 held earns none and keeps
        // 16.
        Backdate(Singleton<TimeMng>.Instance.Value, "ticketTime", TimeSpan.FromMinutes(minutes));
        var ticket = new GameObject("Ticket").AddComponent<TicketGenerator>();
        var count = TextIn(ticket, "Count");
        ticket.Init();
        Assert.Equal(expected, Inv.Ticket);
        Assert.Equal(expected.ToString(), count.text);
    }

    [Fact]
    public void J23_OneMoreTicketEachInterval()
    {
        OpenScene();
        // 590 seconds is still short of the ten-minute interval; 20 more crosses it, and 601 more
        // crosses the next, giving 12.
        Host.Frame(590);
        Assert.Equal("10", ticketText.text);
        Host.Frame(20);
        Assert.Equal("11", ticketText.text);
        Host.Frame(601);
        Assert.Equal(12, Inv.Ticket);
    }

    [Fact]
    public void J24_PickAFriendAndSendThem()
    {
        OpenScene(FriendType.Rabbit, FriendType.Dog);
        option.LoadBabysitter();
        // The babysitter board's note names its stat requirement; the J24 theory shows consider is
        // that stat.
        Assert.Equal("배려심 20 이상인 친구만\n참여할 수 있어요!", choice.transform.Find("Note").GetComponentInChildren<Text>().text);
        // Rabbit's default stats leave it covered "notready", while Dog can be picked.
        Assert.Equal("notready", Cover(Face(FriendType.Rabbit)));
        Assert.Null(Cover(Face(FriendType.Dog)));

        // Sending with nothing picked only shows needSelect.
        choice.GoAlone();
        Assert.True(choice.needSelect.activeSelf);
        // A click on a covered face picks nothing, so the second GoAlone still sends no one.
        choice.OnPointerClick(new PointerEventData(Face(FriendType.Rabbit)));
        choice.GoAlone();
        Assert.Null(Data.BabysitterFrd);

        choice.OnPointerClick(new PointerEventData(Face(FriendType.Dog)));
        Assert.False(choice.needSelect.activeSelf);
        // GoAlone spends one ticket, records the friend and a start time within the last minute,
        // closes the board and loads no scene; GoWith below also loads sandwich_scene.
        choice.GoAlone();
        Assert.Equal(9, Inv.Ticket);
        Assert.Equal("9", ticketText.text);
        Assert.Equal(FriendType.Dog, Data.BabysitterFrd.Type);
        Assert.InRange(DateTime.Now - Data.BabysitterTime, TimeSpan.Zero, TimeSpan.FromMinutes(1));
        Assert.False(choice.gameObject.activeSelf);
        Assert.Empty(SceneManager.loaded);
        Host.Frame();

        option.LoadSandwich();
        // Dog, already babysitting, is covered "already" on another job's board.
        Assert.Equal("already", Cover(Face(FriendType.Dog)));
        choice.OnPointerClick(new PointerEventData(Face(FriendType.Rabbit)));
        choice.GoWith();
        Assert.Equal(FriendType.Rabbit, Data.SandwichFrd.Type);
        Assert.Equal(new[] { "sandwich_scene" }, SceneManager.loaded);
    }

    [Fact]
    public void J24_NoTicketNoJob()
    {
        OpenScene(FriendType.Dog);
        // With no tickets left GoWith only shows needTicket: no friend is recorded and no scene
        // loads.
        Inv.UseTicket(10);
        option.LoadDelivery();
        choice.OnPointerClick(new PointerEventData(Face(FriendType.Dog)));
        choice.GoWith();
        Assert.True(choice.needTicket.activeSelf);
        Assert.Null(Data.DeliveryFrd);
        Assert.Empty(SceneManager.loaded);
    }

    /// <summary>Only the job's own stat decides, at 20; unhappy friends are covered whatever their stats.</summary>
    [Theory]
    [InlineData(Parttime.Babysitter, "consider")]
    [InlineData(Parttime.Delivery, "courage")]
    [InlineData(Parttime.Salon, "curiosity")]
    [InlineData(Parttime.Sandwich, "confidence")]
    public void J24_WhoMayBePickedForWhichJob(Parttime job, string stat)
    {
        // Rabbit reaches 20 in the job's stat, Dog also reaches 20 but has happiness 79, and Bear
        // stays at 19.
        OpenScene(FriendType.Rabbit, FriendType.Dog, FriendType.Bear);
        Status Stats(FriendType t)
        {
            var s = new Status(19, 19, 19, 19, 80);
            // GetField needs a public field named exactly as the inline data gives it, otherwise
            // SetValue throws.
            typeof(Status).GetField(stat).SetValue(s, t == FriendType.Bear ? 19 : 20);
            if (t == FriendType.Dog) s.happiness = 79;
            return s;
        }
        foreach (var t in new[] { FriendType.Rabbit, FriendType.Dog, FriendType.Bear })
            Singleton<MyFrdMng>.Instance.Value.Get(t).Status = Stats(t);

        // The job's Load method is found by name, for example "LoadSalon" for Parttime.Salon.
        typeof(ParttimeOption).GetMethod("Load" + job).Invoke(option, null);
        Assert.Null(Cover(Face(FriendType.Rabbit)));
        // Dog has the needed stat yet is covered "nothappy", so low happiness covers a friend
        // whatever its stats.
        Assert.Equal("nothappy", Cover(Face(FriendType.Dog)));
        Assert.Equal("notready", Cover(Face(FriendType.Bear)));
    }

    [Fact]
    public void J25_CollectPaysFreesCountsAQuestAndGivesAnItem()
    {
        OpenScene(FriendType.Dog);
        Friend dog = Singleton<MyFrdMng>.Instance.Value.Get(FriendType.Dog);
        // consider 60 falls in the 25-berry tier of ParttimeCost.
        dog.Status.consider = 60;
        Data.ChangeBabysitterFrd(FriendType.Dog);
        Backdate(Data, "babysitterTime", TimeSpan.FromMinutes(61));
        // A fixed seed makes the drawn reward item repeatable.
        UnityEngine.Random.InitState(1);

        option.LoadBabysitter();
        // 200 first-run berries plus the 25 the tier pays.
        Assert.Equal(200 + 25, Inv.Berry);
        Assert.Equal("+ 25베리", done.get.text);
        Assert.Equal(80, dog.Status.happiness);
        Assert.Null(Data.BabysitterFrd);
        Assert.Equal(1, dog.Quest[0, 0].done);
        // The reward item's type is parsed from the first shown item sprite's name; it must belong
        // to Dog and be held once.
        var item = Enum.Parse<ItemType>(done.itemGet.GetChild(0).GetComponentInChildren<Image>().sprite.name);
        Assert.Equal(FriendType.Dog, Singleton<ItemMng>.Instance.Get(item).Friend);
        Assert.Equal(1, Inv.CountItem(item));

        // Closing the done board reopens the picker, where the freed Dog is no longer covered.
        done.Close();
        Assert.False(done.gameObject.activeSelf);
        Assert.True(choice.gameObject.activeSelf);
        Assert.Null(Cover(Face(FriendType.Dog)));
    }

    [Theory]
    [InlineData(39, 15)]
    [InlineData(40, 20)]
    [InlineData(60, 25)]
    [InlineData(80, 30)]
    [InlineData(90, 35)]
    public void J25_CostTiers(int stat, int berries) => Assert.Equal(berries, Data.ParttimeCost(stat));

    [Fact]
    public void J25_JobIsDoneOnlyAfterItsFullHour()
    {
        Data.ChangeSalonTime();
        // 59.9 minutes is not done and 60.1 is, so the job counts as done only after its full
        // hour.
        Backdate(Data, "salonTime", TimeSpan.FromMinutes(59.9));
        Assert.False(Data.SalonDone());
        Backdate(Data, "salonTime", TimeSpan.FromMinutes(60.1));
        Assert.True(Data.SalonDone());
    }

    [Fact]
    public void J26_RewardedAdFinishesTheJobOnShow()
    {
        OpenScene(FriendType.Rabbit);
        Data.ChangeSalonTime();
        Data.ChangeSalonFrd(FriendType.Rabbit);
        option.LoadSalon();
        Assert.False(Data.SalonDone());

        // Loading Salon set the ad's option, so showing the ad ends the salon job at once, and a
        // fresh rewarded ad is loaded afterwards.
        ad.ShowAd();
        Assert.True(Data.SalonDone());
        Assert.True(GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded());
        work.Close();
        // After closing the work board, opening Salon again goes straight to the done board.
        option.LoadSalon();
        Assert.True(done.gameObject.activeSelf);
    }

    [Fact]
    public void J26_AdOfALeftSceneFinishesNothing()
    {
        OpenScene(FriendType.Rabbit, FriendType.Dog);
        Data.ChangeSalonTime();
        Data.ChangeSalonFrd(FriendType.Rabbit);
        option.LoadSalon();
        // Leaving to map_scene drops the first scene's ad manager, whose option was Salon.
        SceneManager.LoadScene("map_scene");
        Host.Frame();

        Data.ChangeBabysitterTime();
        Data.ChangeBabysitterFrd(FriendType.Dog);
        var again = new GameObject("AdMob").AddComponent<AdMobMng>();
        Host.Frame();
        // Only the new manager shows an ad; it finishes babysitting, and salon stays unfinished.
        again.ShowAd();
        Assert.True(Data.BabysitterDone());
        Assert.False(Data.SalonDone());
    }
}
