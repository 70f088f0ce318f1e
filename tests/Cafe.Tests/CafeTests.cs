/*
 * Checks the cafe scene's play: opening, customers and seats, making and serving orders, the
 * basket and closing. LoadGame runs the logo loading and sets the tutorial flag and the owned
 * friends. OpenCafe then registers the customer and page prefabs, builds the scene tree inactive
 * under Canvas, assigns the managers' references, activates the canvas and runs a frame. Helpers
 * wait for the order queue's front bill and tap ingredient cards on the make board to serve it.
 * Random.InitState seeds fix which customers and orders appear, so assertions about a specific
 * customer rely on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

/// <summary>J2 to J6: the cafe scene opens, customers order, the barista makes and serves, the basket, closing.</summary>
public class CafeTests : GameTest
{
    /// <summary>
    /// Set by OpenCafe, and valid only after it has run in the current test.
    /// </summary>
    CafeMng mng;
    CafeGO cafe0;
    GameObject canvas, map, make, employGet, prefabs;
    CafeTutorial tutorial;
    MakeBoard makeBoard;
    BasketBoard basket;
    OrderBoard orderBoard;

    /// <summary>
    /// Component types come in as runtime Type values, so the generic AddComponent&lt;T&gt; is
    /// built with MakeGenericMethod and invoked. Parenting with worldPositionStays false keeps the
    /// local transform values.
    /// </summary>
    static GameObject Obj(string name, Transform parent, params Type[] comps)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in comps) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
        return go;
    }

    /// <summary>
    /// RectTransform is prepended so it is the first component added, before any UI component in
    /// comps.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params Type[] comps) => Obj(name, parent, comps.Prepend(typeof(RectTransform)).ToArray());
    /// <summary>
    /// Deactivates the object and returns it, so it can wrap a creation call inline.
    /// </summary>
    static GameObject Off(GameObject go) { go.SetActive(false); return go; }

    /// <summary>The logo scene's loading, past the tutorial, with friends owned.</summary>
    static void LoadGame(bool tutorial, params FriendType[] friends)
    {
        // LoadGame(true) skips TutorialDone, leaving the first-run tutorial pending. Friends are
        // added to the owned list before Host.Reset.
        StartLogo();
        if (!tutorial) Singleton<SettingMng>.Instance.Value.TutorialDone();
        foreach (FriendType f in friends) Singleton<MyFrdMng>.Instance.Value.Add(Singleton<FriendMng>.Instance.Get(f));
        Host.Reset();
    }

    /// <summary>The cafe scene as the code looks it up: built inactive, wired, then woken as a scene load does.</summary>
    void OpenCafe()
    {
        // Prefabs is kept inactive, so the registered prefab objects never wake or count as
        // customers. Customer prefabs are registered per owned friend, so LoadGame must run first.
        prefabs = Off(Obj("Prefabs", null));
        Singleton<MyFrdMng>.Instance.Value.ForEach((f, _) => Resources.Register("prefab/friend/" + f, Customer(f)));
        Resources.Register("prefab/cafe/PagesMake", Page("PagesMake", 1080, 500));
        Resources.Register("prefab/cafe/PagesBasket", Page("PagesBasket", 900, 700));

        canvas = Off(Obj("Canvas", null));
        map = Off(Obj("Map", canvas.transform));
        Transform room = Obj("Room", Obj("Cafe", canvas.transform).transform).transform;
        cafe0 = Obj("Cafe0", room, typeof(CafeGO)).GetComponent<CafeGO>();
        (cafe0.stuffs, cafe0.floors, cafe0.stairs, cafe0.facilities) = (new SpriteAtlas(), new List<Transform>(), new List<GameObject>(), new List<CafeGO.FacilityGO>());
        // Each floor gets five tables, 0 to 4, at x = −300 + 150t (−300, −150, 0, 150, 300) and y
        // −400. It also gets six seat anchors, 0b to 5b, which customers are parented to.
        for (int f = 0; f < 3; f++)
        {
            Transform floor = Obj("Floor" + f, cafe0.transform).transform;
            Transform table = Obj("Table", floor).transform;
            for (int t = 0; t < 5; t++) Obj(t.ToString(), table).transform.localPosition = new Vector2(-300 + 150 * t, -400);
            for (int t = 0; t < 6; t++) Obj(t + "b", table);
            cafe0.floors.Add(floor);
            // Each floor's Bg starts hidden. J2 expects opening to show every floor's Bg for the
            // Bg00 in use.
            cafe0.facilities.Add(new CafeGO.FacilityGO { type = FacilityType.Bg00, floor = f, go = new List<GameObject> { Off(Obj("Bg", floor)) } });
        }
        cafe0.facilities.Add(new CafeGO.FacilityGO { type = FacilityType.Chair00, floor = 0, go = new List<GameObject> { Obj("Chair", cafe0.floors[0]) } });
        // Both stairs hang under floor 0 and start hidden. After one upgrade, J2 expects only the
        // first to show.
        for (int s = 0; s < 2; s++) cafe0.stairs.Add(Off(Obj("Stair" + s, cafe0.floors[0])));
        cafe0.barista = Obj("Barista", cafe0.floors[0], typeof(Image)).GetComponent<Image>();
        // Cafe0 starts inactive, so its being active afterwards shows the opening chose the cafe
        // over the map.
        cafe0.gameObject.SetActive(false);

        // CafeMng sits under the canvas, so the canvas activation at the end is what wakes it.
        mng = Obj("CafeMng", canvas.transform, typeof(CafeMng)).GetComponent<CafeMng>();
        mng.customerMng = Obj("CustomerMng", canvas.transform, typeof(CustomerMng)).GetComponent<CustomerMng>();
        mng.customerMng.seat = new SpriteAtlas();
        mng.cafeGos = new List<CafeGO> { cafe0 };
        mng.starShow1 = Obj("Star1", canvas.transform, typeof(Image), typeof(StarShow)).GetComponent<StarShow>();
        Transform info = Obj("Info", mng.starShow1.transform).transform;
        Obj("Count", info, typeof(Text)); Obj("Status", info, typeof(Text));
        mng.starShow2 = Obj("Star2", canvas.transform, typeof(Image), typeof(StarShow)).GetComponent<StarShow>();
        tutorial = mng.tutorial = Obj("Tutorial", canvas.transform, typeof(CafeTutorial)).GetComponent<CafeTutorial>();
        // Eight tutorial pages, Tuto0 to Tuto7, all hidden. The tutorial test expects exactly one
        // of them to be active at a time.
        for (int i = 0; i < 8; i++) Off(Obj("Tuto" + i, tutorial.transform));
        // The earnings popup starts hidden. Opening shows it only when there is something to give.
        employGet = mng.employeeGet = Obj("EmployGet", canvas.transform, typeof(EmployeeGet));
        Obj("GetText", employGet.transform, typeof(Text)); Obj("Image", employGet.transform, typeof(Image)); Obj("Item", employGet.transform, typeof(Image));
        Off(employGet);

        make = Ui("Make", canvas.transform);
        Ui("BaristaObj", make.transform, typeof(Image), typeof(Barista)).GetComponent<Barista>().stuff = new SpriteAtlas();
        orderBoard = Ui("Order", make.transform, typeof(OrderBoard)).GetComponent<OrderBoard>();
        orderBoard.stuff = new SpriteAtlas();
        orderBoard.hint = Ui("Hint", make.transform).transform;
        // Hint layouts Hint1 to Hint4 serve orders of 1 to 4 ingredients, so the layout for an
        // order sits at index count − 1. Each has one Mat image and one hidden Check mark per
        // ingredient.
        for (int n = 1; n <= 4; n++)
        {
            Transform layout = Ui("Hint" + n, orderBoard.hint).transform;
            for (int i = 0; i < n; i++) Ui("Mat" + i, layout, typeof(Image));
            Transform check = Ui("Check", layout).transform;
            for (int i = 0; i < n; i++) Off(Ui("Check" + i, check));
            Off(layout.gameObject);
        }
        makeBoard = Ui("MakeBoard", make.transform, typeof(MakeBoard)).GetComponent<MakeBoard>();
        Transform berry = Ui("MyBerry", makeBoard.transform, typeof(MyBerry)).transform;
        Ui("Value", Ui("Berry", berry).transform, typeof(Text)); Ui("Diff", Ui("Diff", berry).transform, typeof(Text));
        (makeBoard.submit, makeBoard.submitPush) = (Ui("Submit", make.transform), Ui("SubmitPush", make.transform));
        basket = Ui("Basket", make.transform, typeof(BasketBoard)).GetComponent<BasketBoard>();
        (basket.stuff, basket.cafeMng) = (new SpriteAtlas(), mng);
        Ui("NeedSelect", basket.transform); Ui("NeedMats", basket.transform); Ui("PagesBasket", basket.transform);
        Off(basket.gameObject);
        // The make screen stays off until OpenMake, which activates it and then calls Load.
        Off(make);

        canvas.SetActive(true); // the scene loads: Awake, CafeMng.Awake among them
        // One frame after activation lets work that waits for the first update run before the
        // tests inspect the scene.
        Host.Frame();
    }

    /// <summary>
    /// The size of the page prefab decides how many cards fit on a page of the make screen or the
    /// basket.
    /// </summary>
    GameObject Page(string name, float w, float h) { var p = Ui(name, prefabs.transform); p.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h); return p; }

    GameObject Customer(FriendType f)
    {
        var go = Ui(f.ToString(), prefabs.transform, typeof(Image), typeof(Customer), typeof(Movement));
        var c = go.GetComponent<Customer>();
        c.movement = go.GetComponent<Movement>();
        // Bubble order matters: 0 is Emotion, 1 and 2 show one or two orders, and 3 is Bonus. A
        // customer with n orders shows bubbles[n]. Only Bonus starts active.
        c.bubbles = new[] { Off(Ui("Emotion", go.transform)), Off(Ui("One", go.transform)), Off(Ui("Two", go.transform)), Ui("Bonus", go.transform) };
        // Bubble One gets one Menu image and bubble Two gets two.
        foreach (int b in new[] { 1, 2, 2 }) Ui("Menu", c.bubbles[b].transform, typeof(Image));
        foreach (string t in new[] { "Hap", "Berry" }) Ui(t, c.bubbles[3].transform, typeof(Text));
        return go;
    }

    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive objects such as the prefabs. Filtering on
    /// activeInHierarchy keeps only customers present in the active scene.
    /// </summary>
    static List<Customer> Customers() => Resources.FindObjectsOfTypeAll<Customer>().Where(c => c.gameObject.activeInHierarchy).ToList();
    static int Berry => Singleton<InventoryMng>.Instance.Value.Berry;
    static Bill Front => Singleton<OrderMng>.Instance.Front();

    /// <summary>
    /// Waits up to 300 frames of 0.1 s, about 30 seconds, for a front bill. If none arrives, Front
    /// stays null and reading who throws, so the test fails there.
    /// </summary>
    static Customer WaitOrder()
    {
        for (int i = 0; i < 300 && Front == null; i++) Host.Frame(0.1f);
        return Front.who;
    }

    /// <summary>An ingredient's card, turning the make screen's pages to it.</summary>
    GameObject Card(MaterialType type)
    {
        // Checks the showing page, then calls Next, for up to five pages. Only active cards are
        // searched, and a card whose count text is empty is skipped. If nothing matches, it
        // returns null.
        for (int page = 0; page < 5; page++, makeBoard.Next())
        {
            MaterialUI card = makeBoard.GetComponentsInChildren<MaterialUI>().FirstOrDefault(m => m.info.Meta.Type == type && m.GetComponentInChildren<Text>().text != "");
            if (card != null) return card.gameObject;
        }
        return null;
    }

    void Tap(MaterialType type) => makeBoard.OnPointerClick(new PointerEventData(Card(type)));

    /// <summary>Taps right ingredients of the front order, the first again, and wrong ones, submits; gives the pay.</summary>
    int Serve(int right, int wrong, int again = 0)
    {
        List<MaterialType> mats = Front.menu.Materials;
        foreach (MaterialType m in mats.Take(right)) Tap(m);
        for (int i = 0; i < again; i++) Tap(mats[0]);
        foreach (MaterialType m in Singleton<MaterialMng>.Instance.Get(CafeType.Cafe0).Select(m => m.Type).Except(mats).Take(wrong)) Tap(m);
        int before = Berry;
        makeBoard.Submit();
        Host.Run(0.6f, 0.1f);
        return Berry - before;
    }

    void OpenMake() { make.SetActive(true); makeBoard.Load(); }

    [Fact]
    public void J2_OpeningPaysTheBaristaAndShowsTheCafe()
    {
        // Closed 3.5 hours ago, so only 3 whole hours count. With barista B and one floor upgrade,
        // the berries end at 200 + 18 = 218.
        LoadGame(false, FriendType.Dog);
        Singleton<EmployeeDataMng>.Instance.Value.ChangeBarista(Singleton<EmployeeMng>.Instance.GetEmployeeInfo(EmployeeType.B));
        Singleton<EmployeeDataMng>.Instance.Value.ChangeCafeCloseTime(DateTime.Now.AddHours(-3.5));
        Singleton<StoreMng>.Instance.Value.Get(CafeType.Cafe0).upgrade.Upgrade();
        Singleton<StoreMng>.Instance.Value.Add(Singleton<FacilityMng>.Instance.GetFacilityInfo(FacilityType.Chair00, CafeType.Cafe0, 0));
        OpenCafe();

        Assert.Equal("0", mng.starShow1.GetComponent<Image>().sprite.name);
        Assert.Equal("1/5", mng.starShow1.transform.Find("Info").GetChild(0).GetComponent<Text>().text);
        Assert.True(employGet.activeSelf);
        Assert.Contains("18베리", employGet.transform.Find("GetText").GetComponent<Text>().text); // 3 hours * (4 + level 2)
        Assert.Equal(218, Berry);
        Assert.True(Singleton<TimeMng>.Instance.Value.DisDoneInterval() > TimeSpan.Zero);
        Assert.True(cafe0.gameObject.activeSelf && !map.activeSelf);
        // After one upgrade, floor 0 is expected at sibling index 2 in the cafe's hierarchy.
        Assert.Equal(2, cafe0.floors[0].GetSiblingIndex());
        Assert.Equal(new[] { true, false }, cafe0.stairs.Select(st => st.activeSelf));
        Assert.All(cafe0.floors, f => Assert.True(f.Find("Bg").gameObject.activeSelf));
        Assert.False(cafe0.floors[0].Find("Chair").gameObject.activeSelf);
        Assert.Equal("B", cafe0.barista.sprite.name);
    }

    [Theory]
    [InlineData(EmployeeType.A, 5, 15)]  // 5 * (4 + 1) = 25, capped at 15
    [InlineData(EmployeeType.B, 5, 20)]  // 30, capped at 20
    [InlineData(EmployeeType.D, 10, 30)] // 80, capped at 30
    [InlineData(EmployeeType.C, 5, -1)]  // level 3: a stat item instead
    [InlineData(EmployeeType.A, 0.5, 0)] // no whole hour: no popup
    public void EarningsWhileClosedByLevelAndCap(EmployeeType barista, double hours, int pay)
    {
        LoadGame(false, FriendType.Dog);
        Singleton<EmployeeDataMng>.Instance.Value.ChangeBarista(Singleton<EmployeeMng>.Instance.GetEmployeeInfo(barista));
        // The extra minute puts the elapsed time just past the given hours, so 5 means exactly 5
        // whole hours. For 0.5 hours, 31 minutes give no whole hour.
        Singleton<EmployeeDataMng>.Instance.Value.ChangeCafeCloseTime(DateTime.Now.AddHours(-hours).AddMinutes(-1));
        OpenCafe();
        Assert.Equal(pay != 0, employGet.activeSelf);
        // A pay of −1 marks a stat item in place of berries, so Math.Max keeps the berries at 200
        // in that case.
        Assert.Equal(200 + Math.Max(pay, 0), Berry);
        if (pay == 0) return;
        Assert.Equal(pay < 0, employGet.transform.Find("Item").gameObject.activeSelf);
        Assert.Equal(pay < 0 ? 1 : 0, Singleton<InventoryMng>.Instance.Value.CountItem() - 2); // the stat item brought, beside Dog and Rabbit
    }

    [Fact]
    public void J2_FirstRunTutorialStepsThroughItsPages()
    {
        LoadGame(true, FriendType.Dog);
        OpenCafe();
        // Tap clicks the tutorial itself. Page returns the index of the single active page and
        // throws if none or several are active.
        void Tap() => tutorial.OnPointerClick(new PointerEventData(tutorial.gameObject));
        int Page() => Enumerable.Range(0, 8).Single(i => tutorial.transform.GetChild(i).gameObject.activeSelf);
        Assert.True(map.activeSelf && !canvas.transform.Find("Cafe").gameObject.activeSelf);
        Tap(); // too soon after the page showed
        Assert.Equal(0, Page());
        // Each step waits 0.7 s so the tap is accepted. Four taps move only from page 0 to page 3,
        // because page 3 ignores taps until ToCafe or ToMap is called.
        for (int step = 1; step <= 4; step++) { Host.Run(0.7f, 0.1f); Tap(); }
        Assert.Equal(3, Page()); // step 3 waits for the cafe or the map
        tutorial.ToCafe();
        Assert.True(!map.activeSelf && cafe0.gameObject.activeSelf);
        Assert.Equal(4, Page());
        // From page 4, three taps reach page 6. The third is ignored, and only ToMap then moves to
        // page 7.
        for (int step = 5; step <= 7; step++) { Host.Run(0.7f, 0.1f); Tap(); }
        Assert.Equal(6, Page()); // taps stop after step 6
        tutorial.ToMap();
        Assert.True(map.activeSelf);
        Assert.Equal(7, Page());
        // Six seconds pass while the tutorial runs, and no customer comes in.
        Host.Run(6, 0.1f);
        Assert.Empty(Customers());
    }

    [Fact]
    public void J3_CustomerComesOrdersSitsGreetsAndLeaves()
    {
        UnityEngine.Random.InitState(1);
        LoadGame(false, FriendType.Dog, FriendType.Cat);
        OpenCafe();
        OpenMake();
        // No customer appears within the first 4.9 s of the make screen being open.
        Host.Run(4.9f, 0.1f);
        Assert.Empty(Customers());
        Customer c = WaitOrder();
        Assert.Single(Customers());
        List<Bill> bills = Singleton<OrderMng>.Instance.Value.ToList();
        Assert.All(bills, b => Assert.Same(c, b.who));
        // Each order card's first child is named after its menu type, in queue order.
        Assert.Equal(bills.Select(b => b.menu.Type.ToString()), orderBoard.transform.Cast<Transform>().Select(t => t.GetChild(0).name));
        List<MaterialType> mats = bills[0].menu.Materials;
        // The customer's first bill picks the layout by ingredient count. Its Mat images show the
        // ingredients in order.
        Transform hint = orderBoard.hint.GetChild(mats.Count - 1); // the layout for that many ingredients
        Assert.Equal(mats.Select(m => m.ToString()), hint.GetComponentsInChildren<Image>().Select(i => i.sprite.name));
        // With one or two orders, the customer shows the bubble whose index equals its bill count.
        Assert.True(c.bubbles[bills.Count].activeSelf);

        while (Front?.who == c) Assert.True(Serve(Front.menu.Materials.Count, 0) > 0);
        Assert.False(c.bubbles[1].activeSelf || c.bubbles[2].activeSelf);
        Host.Run(10, 0.1f);
        // After 10 s the customer sits under a table's seat anchor, and that table holds one dish
        // object per served menu.
        Assert.Equal("Table", c.transform.parent.parent.name);
        Assert.Equal(c.type.ToString(), c.GetComponent<Image>().sprite.name); // the seated sprite
        Assert.Equal(bills.Count, c.transform.parent.parent.GetComponentsInChildren<RectTransform>().Count(t => bills.Any(b => b.menu.Type.ToString() == t.name)));

        Friend friend = Singleton<MyFrdMng>.Instance.Value.Get(c.type);
        // Waits up to 100 frames for the Emotion bubble, which is what GetBonus is then called on.
        for (int i = 0; i < 100 && !c.bubbles[0].activeSelf; i++) Host.Frame(0.1f);
        int before = Berry;
        c.GetBonus();
        Assert.False(c.bubbles[0].activeSelf);
        // One bonus adds 0.05 friendship, raises happiness by 2 to 4 points from 85, and gives 2
        // to 4 berries. The shown text clears 2 s later.
        Assert.Equal(0.05f, friend.Status.friendship, 3);
        Assert.InRange(friend.Status.happiness, 87, 89);
        Assert.InRange(Berry - before, 2, 4);
        Text shown = c.bubbles[3].GetComponentInChildren<Text>();
        Assert.Equal("행복 +" + (friend.Status.happiness - 85), shown.text);
        Host.Run(2, 0.1f);
        Assert.Equal("", shown.text);

        Host.Run(60, 0.1f);
        // Unity's overloaded == makes a destroyed component compare equal to null, so this checks
        // the customer was destroyed.
        Assert.True(c == null); // left and destroyed, its dishes with it
        Assert.DoesNotContain(cafe0.GetComponentsInChildren<RectTransform>(), t => bills.Any(b => b.menu.Type.ToString() == t.name));
    }

    [Theory]
    [InlineData(0, new[] { 0, 1, 9 }, 9)] // a free seat, not a reserved one
    [InlineData(0, new[] { 1 }, 1)]        // floor full: a reserved seat
    [InlineData(1, new[] { 11 }, 11)]      // up the stairs
    [InlineData(2, new[] { 25 }, 25)]      // up twice
    [InlineData(2, new[] { 0 }, 0)]        // every floor full, the search starting at a taken reserved seat
    public void SeatChoiceWhenFloorsFillAndTheWayUpToIt(int upgrades, int[] free, int seat)
    {
        UnityEngine.Random.InitState(7);
        LoadGame(false, FriendType.Dog);
        for (int i = 0; i < upgrades; i++) Singleton<StoreMng>.Instance.Value.Get(CafeType.Cafe0).upgrade.Upgrade();
        OpenCafe();
        // Reflection reads the manager's private seat array, 10 seats per unlocked floor. Every
        // seat except those in free is marked taken, so the customer must pick from the free ones.
        var isSeat = (bool[])typeof(CustomerMng).GetField("isSeat", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mng.customerMng);
        foreach (int t in Enumerable.Range(0, upgrades * 10 + 10).Except(free)) isSeat[t] = true;
        OpenMake();
        Customer c = WaitOrder();
        Assert.True(isSeat[seat]);
        while (Front?.who == c) Serve(Front.menu.Materials.Count, 0);
        Host.Run(30, 0.1f);
        // Seat s is on floor s / 10, at table (s % 10) / 2. Even seats sit 70 left of the table
        // and odd seats 70 right. Seat 25 is floor 2, table 2 at x 0, odd, so x = 70. Seat 11 is
        // floor 1, table 0 at x −300, so x = −230.
        Assert.Same(cafe0.floors[seat / 10].Find("Table").Find(seat % 10 / 2 + "b"), c.transform.parent);
        Assert.Equal(cafe0.floors[seat / 10].Find("Table").Find((seat % 10 / 2).ToString()).localPosition.x + (seat % 2 == 0 ? -70 : 70), c.transform.localPosition.x);
        Assert.Single(Customers()); // the one owned friend is inside, so no other comes
        // Up to 1500 frames of 0.1 s, about 150 seconds, for the customer to stay, walk back down
        // and be destroyed.
        for (int i = 0; i < 1500 && c != null; i++) Host.Frame(0.1f);
        Assert.True(c == null); // stayed, went back down and out
        // Every other seat is still marked taken, so the next customer can only sit in the seat
        // just freed, which is taken again.
        Assert.NotSame(c, WaitOrder()); // its seat freed: the only one the next can take
        Assert.True(isSeat[seat]);
    }

    [Fact]
    public void ThirdCafeServesLemonadeAsADrink()
    {
        StartLogo();
        // 200 random drinks and 200 random foods for Cafe2. LemonAde2 must appear among the drinks
        // and never among the foods.
        var drinks = Enumerable.Range(0, 200).Select(_ => Bill.BuildRandomDrink(null, CafeType.Cafe2).menu.Type).ToList();
        var food = Enumerable.Range(0, 200).Select(_ => Bill.BuildRandomEat(null, CafeType.Cafe2).menu.Type).ToList();
        Assert.Contains(MenuType.LemonAde2, drinks);
        Assert.DoesNotContain(MenuType.LemonAde2, food);
    }

    [Fact]
    public void SeatMoveTogglesTheChairSpot()
    {
        var seat = new GameObject("Seat").AddComponent<Seat>();
        seat.transform.localPosition = new Vector2(10, 20);
        // The first Move jumps to (−221, −960). The second returns to (10, 20). The object is then
        // made inactive, and the third Move leaves it where it is.
        seat.Move();
        Assert.Equal(new Vector3(-221, -960, 0), seat.transform.localPosition);
        seat.Move();
        Off(seat.gameObject);
        seat.Move(); // inactive: stays
        Assert.Equal(new Vector3(10, 20, 0), seat.transform.localPosition);
    }

    [Fact]
    public void J4_TapsSpendIngredientsAndSubmitPaysTheFrontOrder()
    {
        UnityEngine.Random.InitState(1);
        LoadGame(false, FriendType.Dog);
        OpenCafe();
        OpenMake();
        // Every Cafe0 ingredient starts at 10. The list includes cards on hidden pages, in the
        // order of MaterialMng's list.
        Assert.Equal(Singleton<MaterialMng>.Instance.Get(CafeType.Cafe0).Select(m => m.Type + "10"),
            makeBoard.GetComponentsInChildren<MaterialUI>(true).Select(m => m.name + m.GetComponentInChildren<Text>(true).text));
        WaitOrder();
        MenuMeta menu = Front.menu;
        Image barista = make.transform.Find("BaristaObj").GetComponent<Image>();
        // A tap spends one unit, so 10 becomes 9 on both the inventory and the card, and ticks the
        // first check mark of the order's hint layout.
        Tap(menu.Materials[0]);
        Assert.Equal(9, Singleton<InventoryMng>.Instance.Value.CountMat(menu.Materials[0]));
        Assert.Equal("9", Card(menu.Materials[0]).GetComponentInChildren<Text>().text);
        Assert.Equal(new Vector3(100, -212, 0), Card(menu.Materials[0]).transform.Find("Count").localPosition); // centred below the tile
        Assert.True(orderBoard.hint.GetChild(menu.Materials.Count - 1).Find("Check").GetChild(0).gameObject.activeSelf);
        Assert.Matches("^A[1-4]$", barista.sprite.name); // the motion of the card's tag
        // The barista's A1 to A4 sprite from the tap goes back to plain A within 0.6 s.
        Host.Run(0.6f, 0.1f);
        Assert.Equal("A", barista.sprite.name);
        foreach (MaterialType m in menu.Materials.Skip(1)) Tap(m);
        int orders = Singleton<OrderMng>.Instance.Count();
        // Submit pays the full price and removes the front bill immediately. The order cards are
        // rebuilt from the queue only after the frames that follow.
        makeBoard.Submit();
        Assert.Equal(200 + menu.Price, Berry);
        Assert.Equal(orders - 1, Singleton<OrderMng>.Instance.Count());
        Host.Run(0.6f, 0.1f);
        Assert.Equal(orders - 1, orderBoard.transform.childCount); // the cards rebuilt from the queue
    }

    [Theory]
    [InlineData(0, 0)] // all right: full price, the customer goes on to its second order
    [InlineData(1, 0)] // one short: 80 %
    [InlineData(0, 1)] // all right and one wrong tap: counts as one short
    [InlineData(2, 0)] // two short: nothing, the customer leaves and takes its second order with it
    [InlineData(1, 0, 1)] // one short and the first tapped again: a wrong tap, nothing
    public void OrderJudgementAndPay(int short_, int wrong, int again = 0)
    {
        // Seed 3 with Dog and Cat gives a first customer with two orders, as the count of 2
        // confirms.
        UnityEngine.Random.InitState(3);
        LoadGame(false, FriendType.Dog, FriendType.Cat);
        OpenCafe();
        OpenMake();
        Customer c = WaitOrder();
        MenuMeta menu = Front.menu;
        Assert.Equal(2, Singleton<OrderMng>.Instance.Count());
        int pay = Serve(menu.Materials.Count - short_, wrong, again);
        // No mistake pays the full price. One mistake pays price × 0.8 truncated by the int cast,
        // so a price of 13 pays 10. Two or more pay nothing.
        int expected = short_ + wrong + again == 0 ? menu.Price : short_ + wrong + again == 1 ? (int)(menu.Price * 0.8f) : 0;
        Assert.Equal(expected, pay);
        Assert.Equal(expected == 0 ? 0 : 1, Singleton<OrderMng>.Instance.Count()); // was 1 for a customer sent away: its bill stayed at the front
        Host.Run(15, 0.1f);
        // The customer is destroyed within 15 s only when its order paid nothing.
        Assert.Equal(expected == 0, c == null);
        Customer next = WaitOrder();
        // Whoever comes next shows one of its order bubbles, whether the previous customer stayed
        // or left.
        Assert.True(next.bubbles[1].activeSelf || next.bubbles[2].activeSelf);
    }

    [Fact]
    public void J5_BasketMakesAMenuFromOneOfEachIngredient()
    {
        LoadGame(false, FriendType.Dog);
        // Bean goes from 10 to 1, enough for exactly one espresso.
        Singleton<InventoryMng>.Instance.Value.Sub(MaterialType.Bean, 9);
        OpenCafe();
        OpenMake();
        basket.Load();
        List<MenuUI> menus = basket.GetComponentsInChildren<MenuUI>(true).ToList();
        // The basket lists every Cafe0 menu with a count of 0, cards on hidden pages included.
        Assert.Equal(Singleton<MenuMng>.Instance.Get(CafeType.Cafe0).Select(m => m.Type + "0"), menus.Select(m => m.name + m.GetComponentInChildren<Text>(true).text));
        // ClickGet with nothing selected only shows NeedSelect. Clicking the espresso card selects
        // it and hides the notice.
        basket.ClickGet();
        Assert.True(basket.transform.Find("NeedSelect").gameObject.activeSelf);
        MenuUI espresso = menus.Single(m => m.info.Meta.Type == MenuType.Espresso0);
        basket.OnPointerClick(new PointerEventData(espresso.gameObject));
        Assert.False(basket.transform.Find("NeedSelect").gameObject.activeSelf);
        basket.Next();   // espresso's page is hidden
        // Making one espresso spends the last Bean, so the espresso count is 1 and Bean is 0.
        basket.ClickGet();
        Assert.Equal(1, Singleton<InventoryMng>.Instance.Value.CountMenu(MenuType.Espresso0));
        Assert.Equal(0, Singleton<InventoryMng>.Instance.Value.CountMat(MaterialType.Bean));
        Assert.Equal("1", espresso.GetComponentInChildren<Text>(true).text);
        Host.Frame();
        // After a frame, the make screen no longer has a Bean card, since none is left.
        Assert.DoesNotContain(makeBoard.GetComponentsInChildren<MaterialUI>(true), m => m.name == "Bean"); // gone from the make screen
        // A second espresso fails for lack of Bean: NeedMats shows and the count stays at 1.
        basket.ClickGet();
        Assert.True(basket.transform.Find("NeedMats").gameObject.activeSelf);
        Assert.Equal(1, Singleton<InventoryMng>.Instance.Value.CountMenu(MenuType.Espresso0));
    }

    [Fact]
    public void J6_ClosingAndQuittingSaveTheCloseTime()
    {
        LoadGame(false, FriendType.Dog);
        OpenCafe();
        var close = Obj("Close", canvas.transform, typeof(CloseCafe)).GetComponent<CloseCafe>();
        // Closing through the close button and quitting the application must both save the close
        // time.
        foreach (Action shut in new Action[] { close.Close, Application.Quit })
        {
            // A close time 5 hours back is set before each shutdown, so the check proves the
            // shutdown itself rewrote it.
            Singleton<EmployeeDataMng>.Instance.Value.ChangeCafeCloseTime(DateTime.Now.AddHours(-5));
            shut();
            // The data is reloaded from the save file. The close time must fall within the last
            // minute, and with no time elapsed, no berries are pending.
            Singleton<EmployeeDataMng>.Instance.Load(); // from the save file
            Assert.InRange(Singleton<EmployeeDataMng>.Instance.Value.CafeCloseTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(0, Singleton<EmployeeDataMng>.Instance.Value.GetBerry());
        }
    }
}
