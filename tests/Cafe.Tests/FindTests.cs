/*
 * Builds the find scene as a hand-made GameObject tree, loads saved game state through the logo
 * scene, then drives the scene's parts and asserts panel visibility, texts, inventory counts and
 * saved times. The parts are the search check, the item pick, the rope game and the two friend
 * dialogs. LoadGame sets the berries, cost and tutorial state, and OpenFind must follow it because
 * its one frame runs FindMng.Start on that state. OpenFind also fills the shared fields that
 * Shown, TextOf, Rope, Step and Tile read, so every test calls it before using them.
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

/// <summary>J16 to J18: the find scene's search check, starting a search, the rope game and the friend won.</summary>
public class FindTests : GameTest
{
    /// <summary>
    /// Filled by OpenFind and read by the helper members; each test opens a fresh scene, so they
    /// are never reused across tests.
    /// </summary>
    FindConChk chk;
    ItemUse itemUse;
    FindGame game;
    GetCharConver conver;
    GetCharExist exist;
    Transform tuto;

    /// <summary>
    /// The Text child is what TextOf finds with GetComponentInChildren, so every check panel needs
    /// exactly this shape.
    /// </summary>
    static GameObject Panel(Transform parent, string name)
    {
        GameObject go = Ui(parent, name, false);
        Ui(go.transform, "Text").AddComponent<Text>();
        return go;
    }

    /// <summary>The dialog of a won friend: Char and the Conver steps; step 1 shows the name, step 2 the item.</summary>
    static GameObject Dialog(Transform parent, string name, int steps)
    {
        GameObject go = Ui(parent, name, false);
        Ui(go.transform, "Char").AddComponent<Image>();
        Transform conver = Ui(go.transform, "Conver").transform;
        // Children are created in index order, so Step(dialog, i) returns Step{i}; GetCharConver
        // gets seven steps and GetCharExist four.
        for (int i = 0; i < steps; i++)
        {
            GameObject step = Ui(conver, "Step" + i, false);
            if (i == 1) Ui(step.transform, "Name").AddComponent<Text>();
            // Item is the only child of step 2, which is why the owned-friend test reads it with
            // GetChild(0).
            if (i == 2) Ui(step.transform, "Item").AddComponent<Image>();
        }
        return go;
    }

    /// <summary>The logo scene loads the game (first run: 200 berries, 10 Dog and 10 Rabbit items, the tutorial on).</summary>
    static Inventory LoadGame(bool tutorial = false, int berries = 200, int cost = -1)
    {
        StartLogo();
        // Without the tutorial flag the tutorial is marked done, so the check runs its normal paid
        // path.
        if (!tutorial) Singleton<SettingMng>.Instance.Value.TutorialDone();
        // Shifts the first-run 200 berries to the requested amount, e.g. berries 5000 adds 4800
        // and berries 0 adds -200.
        Singleton<InventoryMng>.Instance.Value.Add(berries - 200);
        // The default -1 leaves whatever cost the game rolled; any other value replaces it.
        if (cost != -1) Singleton<TimeMng>.Instance.Value.ChangeFindCost(cost);
        return Singleton<InventoryMng>.Instance.Value;
    }

    /// <summary>The find scene as the code looks it up; one frame runs FindMng.Start.</summary>
    void OpenFind()
    {
        GameObject page = new GameObject("PagesItem");
        page.AddComponent<RectTransform>().sizeDelta = new Vector2(1000, 700);
        page.SetActive(false);
        // ItemUse loads this registered prefab as its page, so it must be in place before
        // FindMng.Start runs.
        Resources.Register(ItemUse.prefabPath, page);

        Transform find = new GameObject("Find").transform;
        chk = find.gameObject.AddComponent<FindConChk>();
        Panel(find, "TimeLimit");
        Panel(find, "NeedBerry");
        Panel(find, "RopeBuy");
        GameObject berry = Ui(find, "MyBerry");
        berry.AddComponent<MyBerry>();
        Ui(berry.transform, "Value").AddComponent<Text>();
        Ui(berry.transform, "Diff").AddComponent<Text>();
        Ui(find, "BtnMap").AddComponent<Button>();
        Ui(find, "Star");
        tuto = Ui(find, "Tutorial", false).transform;
        // Nine tutorial steps; the tutorial tests check that steps 0, 2, 4, 6 and 7 become active
        // in turn.
        for (int i = 0; i < 9; i++) Ui(tuto, "Step" + i, false);
        Ui(find, "GiveUp", false);

        GameObject use = Ui(find, "ItemUse", false);
        itemUse = use.AddComponent<ItemUse>();
        Ui(use.transform, "NeedSelect", false);
        Ui(use.transform, "None", false);

        conver = Dialog(find, "GetCharConver", 7).AddComponent<GetCharConver>();
        conver.FindConChk = chk;
        exist = Dialog(find, "GetCharExist", 4).AddComponent<GetCharExist>();
        exist.FindConChk = chk;

        GameObject rope = Ui(find, "FindGame", false);
        game = rope.AddComponent<FindGame>();
        rope.AddComponent<FindGiveUp>(); // gives up the round: hides it and shows its sibling GiveUp
        game.ropefriends = new SpriteAtlas();
        game.conver = conver;
        game.exist = exist;
        // The rope starts at y 300, the top value the rope tests expect after it rises.
        Ui(rope.transform, "Rope").AddComponent<Image>().transform.localPosition = new Vector2(0, 300);
        Ui(rope.transform, "BtnLeft").AddComponent<Button>();
        Ui(rope.transform, "BtnRight").AddComponent<Button>();

        FindMng mng = new GameObject("FindMng").AddComponent<FindMng>();
        mng.find = chk;
        mng.itemUse = itemUse;
        mng.starShow1 = Ui<Image>(find, "Star1").gameObject.AddComponent<StarShow>();
        mng.starShow2 = Ui<Image>(find, "Star2").gameObject.AddComponent<StarShow>();
        Host.Frame();
    }

    /// <summary>
    /// Looks only at direct children of the Find root, so the name must match a child created in
    /// OpenFind.
    /// </summary>
    GameObject Shown(string name) => chk.transform.Find(name).gameObject;
    string TextOf(string name) => Shown(name).GetComponentInChildren<Text>().text;
    Transform Rope => game.transform.Find("Rope");
    Transform Step(Component dialog, int i) => dialog.transform.Find("Conver").GetChild(i);

    static TimeInfo Times => Singleton<TimeMng>.Instance.Value;
    static void Tap(MonoBehaviour dialog)
    {
        // The half-second frame matters: in the villa test, a click made with no time passed
        // leaves step 0 showing, while Tap moves on.
        Host.Frame(0.5f);
        ((IPointerClickHandler)dialog).OnPointerClick(new PointerEventData(dialog.gameObject));
    }

    /// <summary>
    /// Single throws unless exactly one tile has the name, which also checks that no item is listed
    /// twice.
    /// </summary>
    ItemUI Tile(string name) => itemUse.GetComponentsInChildren<ItemUI>().Single(t => t.name == name);

    /// <summary>Presses the rope button until the round ends, then lets the 1.4 s pass.</summary>
    void Win()
    {
        // Twenty-two presses at 50 each take the rope from 300 to -800, the point where the round
        // is won.
        for (int i = 0; i < 22; i++) game.BtnClicked();
        Host.Frame(1.4f);
    }

    static void AssertCostOfLevel(int level, int cost)
    {
        // One base cost per star level, indexed by level; the rolled cost must sit at one of the
        // listed offsets, e.g. level 6 gives 11750 to 12250.
        int[] bases = { 1000, 3000, 5000, 7000, 9000, 10000, 12000 };
        Assert.Contains(cost - bases[level], new[] { -250, -200, -100, 0, 100, 200, 250 });
    }

    // J16

    [Fact]
    public void TutorialOffersAFreeSearchWithDogAndRabbitSetUpAgain()
    {
        // Zero berries still offer the search, which shows the tutorial round costs nothing.
        Inventory inventory = LoadGame(tutorial: true, berries: 0);
        // Dog is lowered to 7, Rabbit raised to 15 and the Dog friend owned, so the asserts below
        // prove the tutorial resets all three.
        inventory.Sub(ItemType.Dog, 3);
        inventory.Add(ItemType.Rabbit, 5);
        Singleton<MyFrdMng>.Instance.Value.Add(Singleton<FriendMng>.Instance.Get(FriendType.Dog));
        OpenFind();
        Assert.True(tuto.gameObject.activeSelf && tuto.GetChild(0).gameObject.activeSelf);
        Assert.True(Shown("RopeBuy").activeSelf);
        Assert.Equal("0베리", TextOf("RopeBuy"));
        Assert.False(Shown("NeedBerry").activeSelf || Shown("TimeLimit").activeSelf);
        Assert.Equal(10, inventory.CountItem(ItemType.Dog));
        Assert.Equal(10, inventory.CountItem(ItemType.Rabbit));
        Assert.False(Singleton<MyFrdMng>.Instance.Value.Has(FriendType.Dog));
        Assert.Equal("0", chk.transform.Find("MyBerry").GetComponentInChildren<Text>().text);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(6)]
    public void CostIsRolledFromTheStarLevelWhenNoneIsSavedAndKept(int level)
    {
        // With 20000 berries even the level-6 cost is affordable, so RopeBuy shows and its text
        // can be checked.
        LoadGame(berries: 20000);
        Singleton<StoreMng>.Instance.Value.Star.StarSet(Singleton<StarMng>.Instance.Info[level]);
        OpenFind();
        Assert.Equal(level.ToString(), chk.transform.Find("Star1").GetComponent<Image>().sprite.name);   // the badge shows the rank
        int cost = Times.FindCost;
        AssertCostOfLevel(level, cost);
        Assert.Equal(cost + "베리", TextOf("RopeBuy"));
        // Clearing and reloading TimeMng reads the saved cost back, showing that the roll was
        // stored and is not rolled again.
        Singleton<TimeMng>.Instance.Clear();
        Singleton<TimeMng>.Instance.Load();
        Assert.Equal(cost, Times.FindCost);
        chk.ChkCon();
        Assert.Equal(cost + "베리", TextOf("RopeBuy"));
    }

    [Theory]
    [InlineData(999, "NeedBerry")]
    [InlineData(1000, "RopeBuy")]
    public void TooFewBerriesShowNeedBerryElseRopeBuy(int berries, string panel)
    {
        // The 999 and 1000 cases mark the boundary: exactly the cost is enough.
        LoadGame(berries: berries, cost: 1000);
        OpenFind();
        Assert.True(Shown(panel).activeSelf);
        Assert.Equal("1000베리", TextOf(panel));
        // The check shows exactly one of its three panels.
        Assert.Equal(1, new[] { "TimeLimit", "NeedBerry", "RopeBuy" }.Count(p => Shown(p).activeSelf));
    }

    [Fact]
    public void WithinTwoHoursTheMinutesLeftShowAndTheCheckRunsAgainWhenTheWaitEnds()
    {
        LoadGame(berries: 1000, cost: 1000);
        // Starting the wait now leaves the full two hours, shown as 120 minutes.
        Times.StartFindTime();
        OpenFind();
        Assert.True(Shown("TimeLimit").activeSelf);
        Assert.False(Shown("RopeBuy").activeSelf);
        Assert.Equal("120", TextOf("TimeLimit"));

        // The last search is set to 0.5 s short of two hours ago.
        typeof(TimeInfo).GetField("lastFindTime", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(Times, DateTime.Now - TimeSpan.FromHours(2) + TimeSpan.FromSeconds(0.5));
        chk.ChkCon();
        // With half a second left the text is "1", so part minutes round up.
        Assert.Equal("1", TextOf("TimeLimit"));
        // The wait is measured with DateTime.Now, so real time must pass before the next frame
        // lets the check run again.
        System.Threading.Thread.Sleep(600);
        Host.Frame(0.6f);
        Assert.False(Shown("TimeLimit").activeSelf);
        Assert.True(Shown("RopeBuy").activeSelf);
    }

    [Fact]
    public void GivingUpCountsAnHourAndAHalfOfTheWaitAndRollsANewCost()
    {
        LoadGame(berries: 5000, cost: 1000);
        OpenFind();
        itemUse.Load();
        itemUse.UnUseItem();
        // A cost of 1 cannot pass AssertCostOfLevel, so the assert after giving up proves a new
        // cost was rolled.
        Times.ChangeFindCost(1);
        game.GetComponent<FindGiveUp>().GiveUp();
        Assert.True(Shown("GiveUp").activeSelf);
        Assert.False(game.gameObject.activeSelf);
        AssertCostOfLevel(0, Times.FindCost);
        // Giving up leaves about half an hour of the two-hour wait.
        Assert.InRange(Times.FindWaitTime().TotalMinutes, 29.9, 30);
        chk.ChkCon();
        Assert.Equal("30", TextOf("TimeLimit"));
    }

    // J17

    [Fact]
    public void LoadChargesTheCostAndAPickedItemStartsTheRopeGameForItsFriend()
    {
        Inventory inventory = LoadGame(berries: 5000, cost: 1000);
        OpenFind();
        itemUse.Load();
        // Loading the item page charges the 1000 cost from the 5000 berries.
        Assert.Equal(4000, inventory.Berry);
        // The second MyBerry child is Diff, which shows the charge.
        Assert.Equal("-1000", chk.transform.Find("MyBerry").GetChild(1).GetComponent<Text>().text);
        Assert.Equal(new[] { "Dog", "Rabbit" }, itemUse.GetComponentsInChildren<ItemUI>().Select(t => t.name));
        Assert.Equal("10", Tile("Dog").transform.Find("count").GetComponent<Text>().text);

        itemUse.OnPointerClick(new PointerEventData(Tile("Dog").gameObject));
        itemUse.UseItem();
        // Using an item takes all ten of its kind.
        Assert.Equal(0, inventory.CountItem(ItemType.Dog));
        Assert.False(itemUse.gameObject.activeSelf);
        Assert.True(game.gameObject.activeSelf);
        Assert.Equal("Dog", Rope.GetComponent<Image>().sprite.name);
        Host.Frame();
        // After one more frame no tiles remain, inactive ones included.
        Assert.Empty(itemUse.GetComponentsInChildren<ItemUI>(true));
    }

    [Theory]
    [InlineData(9, false)]
    [InlineData(10, true)]
    public void AnItemIsUsedOnlyWhenTenAreHeld(int held, bool starts)
    {
        Inventory inventory = LoadGame(berries: 5000, cost: 1000);
        // Nine or ten Bears test the threshold; a tile whose item is short carries a child tagged
        // inactive.
        inventory.Add(ItemType.Bear, held);
        OpenFind();
        itemUse.Load();
        Assert.Equal(!starts, Tile("Bear").transform.Cast<Transform>().Any(c => c.tag == "inactive"));
        itemUse.OnPointerClick(new PointerEventData(Tile("Bear").gameObject));
        itemUse.UseItem();
        Assert.Equal(!starts, itemUse.transform.Find("NeedSelect").gameObject.activeSelf);
        Assert.Equal(starts, game.gameObject.activeSelf);
        Assert.Equal(starts ? 0 : held, inventory.CountItem(ItemType.Bear));
    }

    [Fact]
    public void WithNoFriendItemsNoneShowsAndASearchStartsForAFriendOfTheStarList()
    {
        Inventory inventory = LoadGame(berries: 5000, cost: 1000);
        // Both starting item kinds are removed, so the item page lists nothing.
        inventory.Sub(ItemType.Dog, 10);
        inventory.Sub(ItemType.Rabbit, 10);
        Singleton<StoreMng>.Instance.Value.Star.StarSet(Singleton<StarMng>.Instance.Info[1]);
        OpenFind();
        itemUse.Load();
        Assert.True(itemUse.transform.Find("None").gameObject.activeSelf);
        Assert.Empty(itemUse.GetComponentsInChildren<ItemUI>());
        itemUse.UseItem();
        Assert.True(itemUse.transform.Find("NeedSelect").gameObject.activeSelf);

        // The seed only makes the random pick repeatable; the assert checks just that the picked
        // friend is available at star level 1.
        UnityEngine.Random.InitState(7);
        itemUse.UnUseItem();
        Assert.True(game.gameObject.activeSelf);
        var friend = Enum.Parse<FriendType>(Rope.GetComponent<Image>().sprite.name);
        Assert.True(Singleton<StoreMng>.Instance.Value.Star.IsAvailable(friend));
    }

    // J18

    [Fact]
    public void RopeRisesEachSecondUpTo300AndEachPressLowersIt50()
    {
        LoadGame(berries: 5000, cost: 1000);
        OpenFind();
        game.StartFind(FriendType.Deer);
        // StartFind starts the two-hour wait right away.
        Assert.True(Times.FindWaitTime().TotalMinutes > 119.9);
        // Three presses: 300 - 3 × 50 = 150.
        for (int i = 0; i < 3; i++) game.BtnClicked();
        Assert.Equal(150, Rope.localPosition.y);
        float[] seen = new float[4];
        for (int i = 0; i < 4; i++) { Host.Frame(1f); seen[i] = Rope.localPosition.y; }
        // Each second raises the rope 50 until it stops at 300.
        Assert.Equal(new float[] { 200, 250, 300, 300 }, seen);
    }

    [Fact]
    public void AtMinus800TheButtonsLockAndANewFriendJoinsThenYesAsksForTheVilla()
    {
        LoadGame(berries: 5000, cost: 1000);
        OpenFind();
        game.StartFind(FriendType.Deer);
        // Twenty-one presses: 300 - 21 × 50 = -750, one press short of the lock.
        for (int i = 0; i < 21; i++) game.BtnClicked();
        Assert.Equal(-750, Rope.localPosition.y);
        Assert.All(game.GetComponentsInChildren<Button>(), b => Assert.True(b.interactable));
        // A cost of 1 again shows that winning rolls a fresh cost.
        Times.ChangeFindCost(1);
        game.BtnClicked();
        Assert.All(game.GetComponentsInChildren<Button>(), b => Assert.False(b.interactable));
        AssertCostOfLevel(0, Times.FindCost);
        // The dialog is still hidden 1.3 s after the win and shows by 1.5 s.
        Host.Frame(1.3f);
        Assert.False(conver.gameObject.activeSelf);
        Host.Frame(0.2f);
        Assert.False(game.gameObject.activeSelf);
        Assert.True(conver.gameObject.activeSelf && Step(conver, 0).gameObject.activeSelf);
        Assert.Equal("Deer", conver.transform.Find("Char").GetComponent<Image>().sprite.name);
        // Reloading from the save proves the new friend was stored, not only held in memory.
        Singleton<MyFrdMng>.Instance.Load();
        Assert.True(Singleton<MyFrdMng>.Instance.Value.Has(FriendType.Deer));

        conver.OnPointerClick(new PointerEventData(conver.gameObject));
        Assert.True(Step(conver, 0).gameObject.activeSelf);
        Tap(conver);
        Assert.Equal("사사", Step(conver, 1).GetComponentInChildren<Text>().text);
        for (int i = 0; i < 4; i++) Tap(conver);
        Assert.True(Step(conver, 4).gameObject.activeSelf);
        // Yes then two seconds leaves only the villa scene loaded.
        conver.ClickYes();
        Host.Frame(2f);
        Assert.Equal(new[] { "villa_scene" }, SceneManager.loaded);
    }

    [Fact]
    public void TutorialNoOffersASecondFreeRoundWithTheButtonsFreedAgain()
    {
        Inventory inventory = LoadGame(tutorial: true);
        OpenFind();
        itemUse.Load();
        // In the tutorial, loading the item page charges no berries.
        Assert.Equal(200, inventory.Berry);
        Assert.True(tuto.GetChild(2).gameObject.activeSelf);
        itemUse.OnPointerClick(new PointerEventData(Tile("Dog").gameObject));
        itemUse.UseItem();
        Win();
        for (int i = 0; i < 4; i++) Tap(conver);
        Assert.True(tuto.GetChild(4).gameObject.activeSelf);
        conver.ClickNo();
        Host.Frame(2f);
        // No returns to the check with a free search and tutorial step 6.
        Assert.True(Shown("RopeBuy").activeSelf && tuto.GetChild(6).gameObject.activeSelf);
        Assert.Equal("0베리", TextOf("RopeBuy"));

        itemUse.Load();
        Assert.True(tuto.GetChild(7).gameObject.activeSelf);
        itemUse.OnPointerClick(new PointerEventData(Tile("Rabbit").gameObject));
        itemUse.UseItem();
        // The second round starts the rope at 300 again and frees the buttons that the first win
        // locked.
        Assert.Equal(300, Rope.localPosition.y);
        Assert.All(game.GetComponentsInChildren<Button>(), b => Assert.True(b.interactable));
        game.BtnClicked();
        Assert.Equal(250, Rope.localPosition.y);
    }

    [Fact]
    public void AFriendAlreadyOwnedGivesAFriendItemInsteadAndReturnsToTheCheck()
    {
        Inventory inventory = LoadGame(berries: 5000, cost: 1000);
        // Owning Deer beforehand sends the win to the GetCharExist dialog instead of
        // GetCharConver.
        Singleton<MyFrdMng>.Instance.Value.Add(Singleton<FriendMng>.Instance.Get(FriendType.Deer));
        OpenFind();
        UnityEngine.Random.InitState(3);
        game.StartFind(FriendType.Deer);
        Win();
        Assert.True(exist.gameObject.activeSelf);
        Assert.False(conver.gameObject.activeSelf);
        Tap(exist);
        Tap(exist);
        var item = Enum.Parse<ItemType>(Step(exist, 2).GetChild(0).GetComponent<Image>().sprite.name);
        // The offered item belongs to a friend not yet owned.
        Assert.False(Singleton<MyFrdMng>.Instance.Value.Has(Singleton<ItemMng>.Instance.Get(item).Friend));
        int before = inventory.CountItem(item);
        Tap(exist);
        // The third tap adds one of the offered items.
        Assert.Equal(before + 1, inventory.CountItem(item));
        Host.Frame(2f);
        Assert.True(Shown("TimeLimit").activeSelf);
        // Back at the check, the wait that StartFind began still shows 120 minutes.
        Assert.Equal("120", TextOf("TimeLimit"));
        Assert.False(Step(exist, 3).gameObject.activeSelf);
    }
}
