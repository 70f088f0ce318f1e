/*
 * Checks the cafe scene's shop boards for ingredients, cafes, facilities and employees, and the
 * barista change. Each test builds only the objects a board looks up by path under a panel,
 * assigns references such as cafeMng and the sprite atlases, activates the panel, then loads the
 * board and drives it through its public methods and pointer events. Assertions read texts,
 * visibility and the inventory and store singletons. The constructor leaves a loaded game past its
 * tutorial with a built CafeMng. TextAt and Shown read the panel field, so they work only after
 * Panel or an Open helper has set it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

/// <summary>J7-J11: the cafe scene's shops (ingredients, cafes, facilities, employees) and the barista change.</summary>
public class CafeShopTests : GameTest
{
    /// <summary>
    /// Built once in the constructor; xUnit makes a new class instance for every test, so each test
    /// gets its own three-cafe setup.
    /// </summary>
    readonly CafeMng cafeMng;
    /// <summary>
    /// Replaced by every Panel call; TextAt, Shown, Held and Sign resolve their paths from it.
    /// </summary>
    GameObject panel;
    /// <summary>
    /// Both properties reread the singleton on every use instead of caching it, so they follow
    /// whatever the manager holds at that moment, including after a reload.
    /// </summary>
    Inventory Inv => Singleton<InventoryMng>.Instance.Value;
    Store Store => Singleton<StoreMng>.Instance.Value;

    /// <summary>A loaded game past its tutorial, in cafe_scene: CafeMng's Awake sets the current cafe.</summary>
    public CafeShopTests()
    {
        // The tutorial is marked done after the logo loading and before BuildCafe, so CafeMng
        // wakes into a game that is past its tutorial.
        StartLogo();
        Singleton<SettingMng>.Instance.Value.TutorialDone();
        Host.Reset();
        cafeMng = BuildCafe();
    }

    // ---- cafe_scene, as far as the shops reach it ----

    string TextAt(string path) => panel.transform.Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Uses activeSelf rather than activeInHierarchy, so a child counts as shown even while one of
    /// its parents is inactive.
    /// </summary>
    bool Shown(string path) => panel.transform.Find(path).gameObject.activeSelf;

    /// <summary>
    /// Assigns every reference CafeMng and each CafeGO read before the root is activated at the
    /// end, so CafeMng's Awake sees a complete setup.
    /// </summary>
    static CafeMng BuildCafe()
    {
        GameObject root = Ui(null, "CafeMng", false);
        CafeMng mng = root.AddComponent<CafeMng>();
        mng.customerMng = Ui(null, "CustomerMng").AddComponent<CustomerMng>();
        mng.employeeGet = Ui(null, "EmployeeGet");
        mng.starShow1 = Ui(null, "StarShow1").AddComponent<StarShow>();
        mng.starShow2 = Ui(null, "StarShow2").AddComponent<StarShow>();
        mng.starShow1.gameObject.AddComponent<Image>();
        mng.starShow2.gameObject.AddComponent<Image>();
        mng.cafeGos = new List<CafeGO>();
        // The loop index is cast to CafeType, so cafeGos[i] is the cafe for enum value i. SwitchTo
        // and the J8 test's check of cafeGos[1] as Cafe1 depend on this.
        for (int i = 0; i < 3; i++)
        {
            CafeGO cafe = Ui(null, "Cafe" + i).AddComponent<CafeGO>();
            cafe.type = (CafeType)i;
            cafe.stuffs = new SpriteAtlas();
            Transform floors = Ui(cafe.transform, "Floors").transform;
            cafe.floors = new List<Transform> { Ui(floors, "F0").transform, Ui(floors, "F1").transform, Ui(floors, "F2").transform };
            cafe.stairs = new List<GameObject> { Ui(cafe.transform, "Stair0", false), Ui(cafe.transform, "Stair1", false) };
            cafe.barista = Ui(cafe.transform, "Barista").AddComponent<Image>();
            cafe.facilities = new List<CafeGO.FacilityGO>();
            // Only WindowDeco00 and WindowDeco01 get scene objects, both on floor 0. J9 checks
            // that these objects follow which deco is in use once the shop closes.
            foreach (FacilityType t in new[] { FacilityType.WindowDeco00, FacilityType.WindowDeco01 })
                cafe.facilities.Add(new CafeGO.FacilityGO { type = t, floor = 0, go = new List<GameObject> { Ui(cafe.floors[0], t.ToString(), false) } });
            mng.cafeGos.Add(cafe);
        }
        // Activating the root last is what wakes CafeMng, after all of its fields are filled.
        root.SetActive(true);
        return mng;
    }

    /// <summary>A closed shop panel with its berry counter; returns its board, which the panel's button opens.</summary>
    GameObject Panel(string name)
    {
        // Every shop panel gets the same MyBerry block with Value/Text and Diff/Text. J7 reads the
        // shown berry total from that block.
        panel = Ui(null, name, false);
        GameObject berry = Ui(panel.transform, "MyBerry");
        Ui<Text>(Ui(berry.transform, "Value").transform, "Text");
        Ui<Text>(Ui(berry.transform, "Diff").transform, "Text");
        berry.AddComponent<MyBerry>();
        return Ui(panel.transform, "Board");
    }

    /// <summary>
    /// The cafe's info goes into the store before SetCurrentCafe, then UpdateCafeGO switches the
    /// scene's cafe object to match. Tests that need a cafe other than Cafe0 start with this.
    /// </summary>
    void SwitchTo(CafeType type)
    {
        Store.Add(Singleton<CafeDataMng>.Instance.GetCafeInfo(type));
        Store.SetCurrentCafe(type);
        cafeMng.UpdateCafeGO(type);
    }

    // ---- J7 ingredient shop ----

    /// <summary>Sets the saved discount window: start, length and rate.</summary>
    static void DiscountWindow(DateTime start, double hours, float percent)
    {
        // Reflection writes TimeInfo's private discount fields by name. A renamed field makes
        // GetField return null, and the following SetValue then throws. The window runs from start
        // to start plus hours, and percent is a fraction, so 0.1f means 10%.
        TimeInfo info = Singleton<TimeMng>.Instance.Value;
        const BindingFlags f = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(TimeInfo).GetField("matDisStartTime", f).SetValue(info, start);
        typeof(TimeInfo).GetField("matDisTimeInterval", f).SetValue(info, TimeSpan.FromHours(hours));
        typeof(TimeInfo).GetField("matDisPercent", f).SetValue(info, percent);
    }

    /// <summary>
    /// Today's midnight plus one day and 15 hours is always in the future, so a window starting
    /// then is not active yet.
    /// </summary>
    static DateTime Tomorrow3pm => DateTime.Now.Date.AddDays(1).AddHours(15);

    /// <summary>
    /// Builds the board with its discount text, discount marker and content, the Buy sub-panel with
    /// NoBerry, Cost and Cnt, and the held-ingredient list. The page prefab is registered at
    /// MyMatsBoard.prefabPath before Load, which is the call that builds the lists.
    /// </summary>
    MatShopBoard OpenMatShop()
    {
        GameObject boardGo = Panel("MatShop");
        Ui<Text>(boardGo.transform, "DiscountText");
        Ui(boardGo.transform, "Discount");
        Ui(boardGo.transform, "Content");
        MatShopBoard board = boardGo.AddComponent<MatShopBoard>();
        board.cafeMng = cafeMng;
        board.stuff = new SpriteAtlas();
        GameObject buy = Ui(panel.transform, "Buy");
        Ui(buy.transform, "NoBerry");
        Ui<Text>(buy.transform, "Cost");
        Ui<Text>(buy.transform, "Cnt");
        buy.AddComponent<MatBuy>();
        Ui(panel.transform, "MyMats").AddComponent<MyMatsBoard>().cafeMng = cafeMng;
        GameObject page = Ui(null, "PagesMymat");
        page.GetComponent<RectTransform>().sizeDelta = new Vector2(290, 120);   // two entries a page
        Resources.Register(MyMatsBoard.prefabPath, page);
        panel.SetActive(true);
        board.Load();
        return board;
    }

    /// <summary>
    /// Sends a click whose raycast hit is the content child named after the material. It then
    /// returns the panel's MatBuy, which the tests expect that click to have filled with the picked
    /// ingredient.
    /// </summary>
    MatBuy Pick(MatShopBoard board, MaterialType type)
    {
        board.OnPointerClick(new PointerEventData(board.transform.Find("Content/" + type).gameObject));
        return panel.transform.Find("Buy").GetComponent<MatBuy>();
    }

    /// <summary>
    /// By default this includes inactive entries, so items on hidden pages are counted too. Passing
    /// false lists only the page that is showing.
    /// </summary>
    MaterialUI[] Held(bool hiddenPages = true) => panel.transform.Find("MyMats").GetComponentsInChildren<MaterialUI>(hiddenPages);

    [Fact]
    public void J7_IngredientShopSellsAtTheDiscountAndListsWhatIsHeld()
    {
        // The window started an hour ago and lasts two hours, so a 10% discount is active while
        // the board loads.
        DiscountWindow(DateTime.Now.AddHours(-1), 2, 0.1f);
        MatShopBoard board = OpenMatShop();
        Assert.True(Shown("Board/Discount"));
        // Cafe0 starts with 12 ingredients on sale and all 12 held, which the test expects from a
        // new game.
        Assert.Equal(12, board.transform.Find("Content").childCount);
        Assert.Equal(12, Held().Length);

        MatBuy buy = Pick(board, MaterialType.Milk);
        // Milk's full price is 15, as the next test shows outside the window. 15 × 0.9 = 13.5,
        // which rounds half up to 14.
        Assert.Equal("14", TextAt("Buy/Cost"));
        // The first UpCnt goes from 1 straight to 10.
        buy.UpCnt();
        Assert.Equal("10", TextAt("Buy/Cnt"));
        // 10 milk at 14 costs 140, so the berries go from 200 to 60 and the milk from 10 to 20.
        buy.Buy();
        Assert.Equal(60, Inv.Berry);
        Assert.Equal(20, Inv.Get(MaterialType.Milk).Cnt);
        Assert.Equal("60", TextAt("MyBerry/Value/Text"));
        Assert.Contains(Held(), m => m.name == "Milk" && m.GetComponentInChildren<Text>(true).text == "20");   // on the hidden second page

        // The count becomes 20 and the cost 280, which is more than the 60 berries held. Buy only
        // shows NoBerry and changes neither the berries nor the milk.
        buy.UpCnt();
        buy.Buy();
        Assert.True(Shown("Buy/NoBerry"));
        Assert.Equal(60, Inv.Berry);
        Assert.Equal(20, Inv.Get(MaterialType.Milk).Cnt);
        board.Close();
        Assert.False(panel.activeSelf);
    }

    [Theory]
    [InlineData(0.1f, MaterialType.Milk, "14")]
    [InlineData(0.15f, MaterialType.Milk, "13")]
    [InlineData(0.15f, MaterialType.Bean, "9")]
    [InlineData(0.2f, MaterialType.Bread, "20")]
    public void UnitPriceIsTheDiscountedPriceRoundedHalfUp(float percent, MaterialType type, string unit)
    {
        // Rounding is half up: Milk at 15% is 15 × 0.85 = 12.75, giving 13. Bean's full price is
        // 10, so 10 × 0.85 = 8.5 gives 9 where banker's rounding would give 8.
        DiscountWindow(DateTime.Now.AddHours(-1), 2, percent);
        Pick(OpenMatShop(), type);
        Assert.Equal(unit, TextAt("Buy/Cost"));
    }

    [Fact]
    public void DiscountShowsItsWindowAndFlipsOnAndOffAtItsTimes()
    {
        // A window starting tomorrow is not active. The text describes the upcoming window, the
        // marker is hidden and milk costs the full 15.
        DiscountWindow(Tomorrow3pm, 2, 0.2f);
        MatShopBoard board = OpenMatShop();
        Assert.Equal("내일 오후\n3시~5시\n모든 재료\n20% 할인", TextAt("Board/DiscountText"));
        Assert.False(Shown("Board/Discount"));
        Pick(board, MaterialType.Milk);
        Assert.Equal("15", TextAt("Buy/Cost"));

        // The saved window becomes one that is active now at 10%. The run then advances a little
        // past the time left until tomorrow 3pm, in 600-second steps. The test expects the board
        // to refresh at the time it was counting toward, re-read the saved window and show the
        // marker and the 14-berry price.
        DiscountWindow(DateTime.Now.AddMinutes(-1), 1, 0.1f);
        Host.Run((float)(Tomorrow3pm - DateTime.Now).TotalSeconds + 600, 600);
        Assert.True(Shown("Board/Discount"));
        Assert.EndsWith("10% 할인", TextAt("Board/DiscountText"));
        Pick(board, MaterialType.Milk);
        Assert.Equal("14", TextAt("Buy/Cost"));

        // After the window is set back to tomorrow's and another hour plus 600 seconds has run,
        // the next refresh hides the marker again.
        DiscountWindow(Tomorrow3pm, 2, 0.2f);
        Host.Run(3600 + 600, 600);
        Assert.False(Shown("Board/Discount"));
    }

    [Fact]
    public void CountStepsByTenUpTo1000AndBackToOne()
    {
        // A window that has not started means no discount, so Bean costs its full 10 a unit.
        DiscountWindow(Tomorrow3pm, 2, 0.2f);
        MatBuy buy = Pick(OpenMatShop(), MaterialType.Bean);
        var seen = new List<string>();
        // 101 presses go 10, 20, … 990, 1000 and then stay at 1000. The cost at the cap is 1000 ×
        // 10 = 10000.
        for (int i = 0; i < 101; i++) { buy.UpCnt(); seen.Add(TextAt("Buy/Cnt")); }
        Assert.Equal(new[] { "10", "20", "990", "1000", "1000" }, new[] { seen[0], seen[1], seen[98], seen[99], seen[100] });
        Assert.Equal("10000", TextAt("Buy/Cost"));
        seen.Clear();
        // 101 presses back down go 990 … 10, then 1, and stay at 1, which is the floor.
        for (int i = 0; i < 101; i++) { buy.DownCnt(); seen.Add(TextAt("Buy/Cnt")); }
        Assert.Equal(new[] { "990", "980", "10", "1", "1" }, new[] { seen[0], seen[1], seen[98], seen[99], seen[100] });

        buy.UpCnt();
        buy.UpCnt();
        Assert.Equal("200", TextAt("Buy/Cost"));   // just the 200 berries held
        // 20 beans for all 200 berries: the berries go to 0 and the beans from 10 to 30.
        buy.Buy();
        Assert.Equal(0, Inv.Berry);
        Assert.Equal(30, Inv.Get(MaterialType.Bean).Cnt);
    }

    [Fact]
    public void FirstBuyOfAnIngredientAddsItToTheHeldList()
    {
        // Cafe1 offers 11 ingredients, and the test expects 9 of them held at the start. Orange is
        // not held, so buying one at count 1 adds a tenth entry.
        SwitchTo(CafeType.Cafe1);
        MatShopBoard board = OpenMatShop();
        Assert.Equal(11, board.transform.Find("Content").childCount);
        Assert.Equal(9, Held().Length);
        Pick(board, MaterialType.Orange).Buy();
        // The held list is expected to update only after a frame has run.
        Host.Frame();
        Assert.Equal(10, Held().Length);
        Assert.Contains(Held(false), m => m.name == "Orange" && m.GetComponentInChildren<Text>().text == "1");   // its page is opened
    }

    // ---- J8 cafe shop ----

    CafeShopBoard OpenCafeShop()
    {
        // Builds the bill with its Stuff image and Cost text, three cafe signs and NoBerry, then
        // loads the board with the panel active.
        GameObject boardGo = Panel("CafeShop");
        GameObject bill = Ui(boardGo.transform, "Bill");
        Ui(bill.transform, "Stuff").AddComponent<Image>();
        Ui<Text>(bill.transform, "Cost");
        for (int i = 0; i < 3; i++) Ui(boardGo.transform, "Cafe" + i + "Sign").AddComponent<Image>();
        Ui(boardGo.transform, "NoBerry");
        CafeShopBoard board = boardGo.AddComponent<CafeShopBoard>();
        board.cafeMng = cafeMng;
        board.stuffs = new SpriteAtlas();
        panel.SetActive(true);
        board.Load();
        return board;
    }

    /// <summary>
    /// Returns the sign's sprite name, which the board uses to mark each cafe's state.
    /// </summary>
    string Sign(int i) => panel.transform.Find("Board/Cafe" + i + "Sign").GetComponent<Image>().sprite.name;

    [Fact]
    public void J8_CafeShopSellsACafeAndSwitchesToAnOwnedOne()
    {
        CafeShopBoard board = OpenCafeShop();
        Assert.Equal(new[] { "open", "needbuy", "needbuy" }, new[] { Sign(0), Sign(1), Sign(2) });
        // DoorOpen on a cafe that is not owned shows its bill: Cafe2 costs 40000 and Cafe1 costs
        // 10000. Later dismisses the bill.
        board.DoorOpen(2);
        Assert.Equal("40000베리", TextAt("Board/Bill/Cost"));
        board.Later();
        board.DoorOpen(1);
        Assert.True(Shown("Board/Bill"));
        Assert.Equal("10000베리", TextAt("Board/Bill/Cost"));
        Assert.Equal("cafe1", panel.transform.Find("Board/Bill/Stuff").GetComponent<Image>().sprite.name);
        // 200 + 9799 = 9999, one short of 10000. The purchase is refused, NoBerry shows, and
        // nothing is spent or added.
        Inv.Add(9799);
        board.Buy();
        Assert.True(Shown("Board/NoBerry"));
        Assert.Equal(9999, Inv.Berry);
        Assert.False(Store.Has(CafeType.Cafe1));
        // 9999 + 201 = 10200, and buying leaves 200.
        Inv.Add(201);
        board.Buy();
        Assert.Equal(200, Inv.Berry);
        Assert.Equal("closed", Sign(1));   // owned
        // DoorOpen on a cafe that is already owned switches to it instead of billing. It updates
        // the store's current cafe, swaps the shown CafeGO and closes the panel.
        board.DoorOpen(1);
        Assert.Equal(CafeType.Cafe1, Store.CurrentCafeType);
        Assert.Same(cafeMng.cafeGos[1], cafeMng.curCafe);
        Assert.False(cafeMng.cafeGos[0].gameObject.activeSelf);
        Assert.False(panel.activeSelf);
    }

    // ---- J9 facility shop ----

    static GameObject FacilityTile(string kind)
    {
        GameObject tile = Ui(null, "Facility" + kind);
        tile.GetComponent<RectTransform>().sizeDelta = new Vector2(460, 300);
        Ui(tile.transform, "Img").AddComponent<Image>();
        Ui<Text>(Ui(tile.transform, "Btn" + kind).transform, "Label");
        tile.AddComponent<FacilityUI>();
        tile.AddComponent<FacilityBill>();
        return tile;
    }

    FacilityShopBoard OpenFacilityShop()
    {
        // The three tile prefabs are registered before the board's Init, which the tests expect to
        // fill Scroll/Content with one tile per facility.
        foreach (string kind in new[] { "Buy", "Use", "Used" }) Resources.Register("prefab/facility/Facility" + kind, FacilityTile(kind));
        GameObject boardGo = Panel("FacilityShop");
        GameObject bill = Ui(boardGo.transform, "Bill");
        Ui(bill.transform, "Stuff").AddComponent<Image>();
        foreach (string n in new[] { "BtnYes", "BtnNo", "BtnYesChk", "BtnNoChk" }) Ui(bill.transform, n);
        GameObject upgrade = Ui(boardGo.transform, "Upgrade");
        Ui<Text>(bill.transform, "Cost");
        Ui<Text>(upgrade.transform, "Num");
        Ui<Text>(upgrade.transform, "Cost");
        Ui(boardGo.transform, "Need");
        Ui(boardGo.transform, "NoBerry");
        Transform floor = Ui(boardGo.transform, "Floor").transform;
        // Floor gets two children per floor index, 0a/0d, 1a/1d and 2a/2d, which the board finds
        // by these names.
        for (int i = 0; i < 3; i++) { Ui(floor, i + "a"); Ui(floor, i + "d"); }
        Ui(Ui(boardGo.transform, "Scroll").transform, "Content");
        FacilityShopBoard board = boardGo.AddComponent<FacilityShopBoard>();
        board.cafeMng = cafeMng;
        panel.SetActive(true);
        board.Init();
        return board;
    }

    Transform Tile(FacilityType type) => panel.transform.Find("Board/Scroll/Content/" + type);
    /// <summary>
    /// The state is read from the prefab the tile was made from: a BtnBuy child means buy, BtnUse
    /// means use, and anything else means used.
    /// </summary>
    string Kind(FacilityType type) => Tile(type).Find("BtnBuy") != null ? "buy" : Tile(type).Find("BtnUse") != null ? "use" : "used";
    /// <summary>
    /// The store is keyed by facility type and floor. A facility that is not owned gives null, and
    /// the ?. together with == true turns that into false.
    /// </summary>
    bool InUse(FacilityType type, int floor = 0) => Store.Get(new Pair<FacilityType, int>(type, floor))?.use == true;
    void Click(FacilityType type, bool use = false)
    {
        if (use) Tile(type).GetComponent<FacilityBill>().Use(Tile(type).GetComponent<FacilityUI>());
        else Tile(type).GetComponent<FacilityBill>().Buy(Tile(type).GetComponent<FacilityUI>());
    }

    /// <summary>
    /// A purchase needs the tile's Buy, then Yes and Submit. The frame afterwards lets the board
    /// rebuild its tiles before Kind reads them.
    /// </summary>
    void BuyFacility(FacilityShopBoard board, FacilityType type)
    {
        Click(type);
        board.Yes();
        board.Submit();
        Host.Frame();
    }

    [Fact]
    public void J9_FacilityShopBuysUsesAndUnlocksFloors()
    {
        FacilityShopBoard board = OpenFacilityShop();
        // Floor 0 of Cafe0 lists 25 facilities. Bg00 is in use from the start and WindowDeco00 is
        // for sale.
        Assert.Equal(25, panel.transform.Find("Board/Scroll/Content").childCount);
        Assert.Equal("used", Kind(FacilityType.Bg00));
        Assert.Equal("buy", Kind(FacilityType.WindowDeco00));

        // A 500-berry deco with 200 held: Submit shows NoBerry, and the deco is neither bought nor
        // used.
        Click(FacilityType.WindowDeco00);
        Assert.Equal("500베리", TextAt("Board/Bill/Cost"));
        board.Yes();
        board.Submit();
        Assert.True(Shown("Board/NoBerry"));
        Assert.Equal(200, Inv.Berry);
        Assert.False(InUse(FacilityType.WindowDeco00));

        // 200 + 5000 = 5200, minus two decos at 500 each, leaves 4200. Buying WindowDeco01 takes
        // over its group, so WindowDeco00 drops back to use.
        Inv.Add(5000);
        BuyFacility(board, FacilityType.WindowDeco00);
        Assert.Equal("used", Kind(FacilityType.WindowDeco00));
        BuyFacility(board, FacilityType.WindowDeco01);
        Assert.Equal(4200, Inv.Berry);
        Assert.Equal("use", Kind(FacilityType.WindowDeco00));
        Assert.Equal("used", Kind(FacilityType.WindowDeco01));
        // Use on WindowDeco00 makes it the group's deco in use again and turns WindowDeco01 off.
        Click(FacilityType.WindowDeco00, use: true);
        Assert.True(InUse(FacilityType.WindowDeco00));
        Assert.False(InUse(FacilityType.WindowDeco01));

        // Floor index 2 needs floor 1 unlocked first, so only Need shows. Floor 1 costs 3000,
        // leaving 4200 − 3000 = 1200, and then lists its 13 facilities.
        board.Load(2);
        Assert.True(Shown("Board/Need"));
        board.Load(1);
        board.Upgrade();
        Host.Frame();
        Assert.Equal(1200, Inv.Berry);
        Assert.Equal(13, panel.transform.Find("Board/Scroll/Content").childCount);

        // Closing applies the shop's state to the cafe: the first stair appears, and only the deco
        // in use is shown on floor 0.
        board.Close();
        Assert.False(panel.activeSelf);
        CafeGO cafe = cafeMng.curCafe;
        Assert.True(cafe.stairs[0].activeSelf);
        Assert.True(cafe.floors[0].Find("WindowDeco00").gameObject.activeSelf);
        Assert.False(cafe.floors[0].Find("WindowDeco01").gameObject.activeSelf);
    }

    [Fact]
    public void OneFacilityOfAGroupIsInUseOnEachFloor()
    {
        // Unlocking floor 1 through the store lets the board load it without paying. The test then
        // expects at most one in-use facility per group and floor.
        Store.Get(CafeType.Cafe0).upgrade.Upgrade();
        Inv.Add(5000);
        FacilityShopBoard board = OpenFacilityShop();
        board.Load(1);
        Host.Frame();
        BuyFacility(board, FacilityType.WindowDeco00);
        board.Load(0);
        Host.Frame();
        // WindowDeco05 is bought after WindowDeco02 in the same group and on the same floor, so 02
        // is turned off. AboveTable00 and Bg00 stay in use, and floor 1's WindowDeco00 is not
        // touched.
        BuyFacility(board, FacilityType.WindowDeco02);
        BuyFacility(board, FacilityType.AboveTable00);
        BuyFacility(board, FacilityType.WindowDeco05);
        Assert.False(InUse(FacilityType.WindowDeco02));
        Assert.True(InUse(FacilityType.WindowDeco05));
        Assert.True(InUse(FacilityType.WindowDeco00, 1));
        Assert.True(InUse(FacilityType.AboveTable00));
        Assert.True(InUse(FacilityType.Bg00));

        // Use on the facility that is already in use turns it off, leaving none of its group in
        // use, and its tile goes back to use.
        Click(FacilityType.WindowDeco05, use: true);
        Host.Frame();
        Assert.False(InUse(FacilityType.WindowDeco05));
        Assert.False(InUse(FacilityType.WindowDeco02));
        Assert.Equal("use", Kind(FacilityType.WindowDeco05));
    }

    [Theory]
    [InlineData(CafeType.Cafe0, 0, 3000)]
    [InlineData(CafeType.Cafe0, 1, 4000)]
    [InlineData(CafeType.Cafe1, 0, 10000)]
    [InlineData(CafeType.Cafe2, 1, 40000)]
    public void NextFloorUnlocksAtItsCostAndNotForLess(CafeType type, int done, int cost)
    {
        // Num is the one-based floor being offered, done + 2. For example, Cafe0 with one floor
        // done offers floor 3 for 4000.
        SwitchTo(type);
        for (int i = 0; i < done; i++) Store.Get(type).upgrade.Upgrade();
        FacilityShopBoard board = OpenFacilityShop();
        board.Load(done + 1);
        Assert.Equal((done + 2).ToString(), TextAt("Board/Upgrade/Num"));
        Assert.Equal(cost + "베리", TextAt("Board/Upgrade/Cost"));
        // This tops the berries up to exactly one less than the cost. With 200 held, Cafe0's first
        // floor needs 3000 − 1 − 200 = 2799 added.
        Inv.Add(cost - 1 - Inv.Berry);
        board.Upgrade();
        Assert.True(Shown("Board/NoBerry"));
        Assert.Equal(done, Store.Get(type).upgrade.Count);

        // With exactly the cost held, the upgrade goes through and leaves 0. The offer hides and
        // the newly opened floor's tiles are listed.
        Inv.Add(1);
        board.Upgrade();
        Assert.Equal(done + 1, Store.Get(type).upgrade.Count);
        Assert.Equal(0, Inv.Berry);
        Assert.False(Shown("Board/Upgrade"));
        Assert.NotEqual(0, panel.transform.Find("Board/Scroll/Content").childCount);
    }

    // ---- J10 employee shop ----

    [Fact]
    public void J10_EmployeeShopPagesThroughTheFourAndHiresForThePrice()
    {
        // The board shows one employee at a time in the Closed view and then in the Open view,
        // with an Info text and an employ button. The pages wrap around: starting at A, Prev shows
        // D, and Next twice from D shows B.
        GameObject boardGo = Panel("EmployShop");
        Transform closed = Ui(boardGo.transform, "Closed").transform, open = Ui(boardGo.transform, "Open").transform;
        Ui(closed, "Img").AddComponent<Image>();
        Ui(open, "Img").AddComponent<Image>();
        Ui<Text>(open, "Info");
        Button employ = Ui(open, "BtnEmploy").AddComponent<Button>();
        Ui<Text>(employ.transform, "Label");
        EmployShopBoard board = boardGo.AddComponent<EmployShopBoard>();
        panel.SetActive(true);
        board.Load();
        Func<Transform, string> img = t => t.GetChild(0).GetComponent<Image>().sprite.name;
        Assert.Equal("A", img(closed));
        board.ClosePrev();
        Assert.Equal("D", img(closed));
        board.CloseNext();
        board.CloseNext();

        // OpenOpen hides the Closed half and shows the same employee, B, in the Open view.
        board.OpenOpen();
        Assert.False(closed.gameObject.activeSelf);
        Assert.Equal("B", img(open));
        Assert.Equal("고용하기", TextAt("Board/Open/BtnEmploy/Label"));
        board.OpenInfo();
        Assert.Equal("2000베리\n친근한 알바생\n\n베리를 벌어온다", TextAt("Board/Open/Info"));
        // B costs 2000 and 200 are held, so Employ only swaps the Info text and hires no one.
        board.Employ();
        Assert.Equal("베리가\n부족해요.", TextAt("Board/Open/Info"));
        Assert.Equal(200, Inv.Berry);
        Assert.False(Store.Has(EmployeeType.B));

        // With exactly 2000, hiring B leaves 0 berries. The label changes and the button becomes
        // not interactable.
        Inv.Add(1800);
        board.Employ();
        Assert.True(Store.Has(EmployeeType.B));
        Assert.Equal(0, Inv.Berry);
        Assert.Equal("고용완료", TextAt("Board/Open/BtnEmploy/Label"));
        Assert.False(employ.interactable);
        // interactable follows the employee on view: C is not hired, while A counts as hired from
        // the start.
        board.OpenNext();
        Assert.True(employ.interactable);
        board.OpenPrev();
        board.OpenPrev();
        Assert.Equal("A", img(open));
        Assert.False(employ.interactable);

        // The first Close goes from the Open view back to Closed. The second Close shuts the
        // panel.
        board.Close();
        Assert.True(closed.gameObject.activeSelf);
        board.Close();
        Assert.False(panel.activeSelf);
    }

    // ---- J11 change barista ----

    [Fact]
    public void J11_ChangeBaristaPicksAHiredEmployeeForTheCounterTheSaveAndTheCafe()
    {
        // A is owned from the start, so hiring B and D gives three entries in the list, each named
        // after its employee type.
        Store.Add(Singleton<EmployeeMng>.Instance.GetEmployeeInfo(EmployeeType.B));
        Store.Add(Singleton<EmployeeMng>.Instance.GetEmployeeInfo(EmployeeType.D));
        GameObject make = Ui(null, "Make");
        GameObject baristaGo = Ui(make.transform, "BaristaObj");
        baristaGo.AddComponent<Image>();
        baristaGo.AddComponent<Barista>().stuff = new SpriteAtlas();
        GameObject boardGo = Ui(make.transform, "ChangeBarista", false);
        Transform content = Ui(boardGo.transform, "Content").transform;
        ChangeBarista board = boardGo.AddComponent<ChangeBarista>();
        board.cafeMng = cafeMng;
        board.stuff = new SpriteAtlas();
        board.employeeStuff = new SpriteAtlas();

        board.Load();
        Assert.Equal(3, content.childCount);
        Assert.Equal("Db", content.Find("D").GetComponent<Image>().sprite.name);
        // The current barista, A, carries one child as its mark. Clicking D moves the mark there.
        Assert.Equal(1, content.Find("A").childCount);
        board.OnPointerClick(new PointerEventData(content.Find("D").gameObject));
        Assert.Equal(0, content.Find("A").childCount);
        Assert.Equal(1, content.Find("D").childCount);

        // Close, plus one frame, clears the list and hides the board. The new barista is applied
        // to the make screen and the cafe. Clearing and reloading the employee data from the save
        // shows that the choice was saved.
        board.Close();
        Host.Frame();
        Assert.False(boardGo.activeSelf);
        Assert.Equal(0, content.childCount);
        Assert.Equal("D", baristaGo.GetComponent<Image>().sprite.name);
        Assert.Equal("D", cafeMng.curCafe.barista.sprite.name);
        Singleton<EmployeeDataMng>.Instance.Clear();
        Singleton<EmployeeDataMng>.Instance.Load();
        Assert.Equal(EmployeeType.D, Singleton<EmployeeDataMng>.Instance.Value.LastBarista.type);
    }
}
