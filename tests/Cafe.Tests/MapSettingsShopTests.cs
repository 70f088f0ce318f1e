/*
 * Tests the map and back key, the settings panel, the manual and the shop by building only the
 * objects each component reads and wiring their fields by hand. Most tests first call Load, which
 * runs the logo scene so that every manager holds a loaded game, then drive the component through
 * its public methods or by holding keys in Input.held across Host frames. The map tests share the
 * map, input, origin and option fields that BuildMapScene sets. Settings and shop results are read
 * back through SaveLoadMng or after a reload from the same save folder, so they check what was
 * written to disk.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>J12 to J15: the map and back key, the settings, the manual and the shop scene.</summary>
public class MapSettingsShopTests : GameTest
{
    /// <summary>
    /// Set by BuildMapScene and read by the map and back-key tests only.
    /// </summary>
    MapMng map;
    InputController input;
    GameObject origin, option;

    /// <summary>Logo loads the game; the tutorial is done unless asked otherwise.</summary>
    void Load(bool tutorialDone = true)
    {
        StartLogo();
        // This must follow StartLogo, which loads the settings that this call then marks as past
        // the tutorial.
        if (tutorialDone) Singleton<SettingMng>.Instance.Value.TutorialDone();
    }

    /// <summary>A scene's origin panel, its map (MapMng) and the back key handler with its option panel.</summary>
    void BuildMapScene(string originName)
    {
        origin = new GameObject(originName);
        option = new GameObject("Option");
        option.SetActive(false);
        map = new GameObject("Map").AddComponent<MapMng>();
        input = new GameObject("InputController").AddComponent<InputController>();
        // The map and the back-key handler point at each other, and the handler also holds the
        // option panel it opens.
        map.origin = origin;
        map.input = input;
        input.option = option;
        input.mapMng = map;
        // ToOrigin sets the start state: the origin is shown, the map is hidden, and the back
        // option is chosen by the origin's name, so the origin object has to be named before this
        // call.
        map.ToOrigin();
    }

    /// <summary>Holds Escape for one frame, then lets it go.</summary>
    static void PressBack()
    {
        Input.held.Add(KeyCode.Escape);
        Host.Frame();
        // Only Escape is released, so any other held key stays down.
        Input.held.Remove(KeyCode.Escape);
    }

    [Fact]
    public void J12_MapAndBackKey()
    {
        Load();
        BuildMapScene("Cafe");
        Assert.True(origin.activeSelf);
        Assert.False(map.gameObject.activeSelf);
        // At the Cafe origin, back shows the map while the cafe stays shown, as the next asserts
        // check.
        Assert.Equal(BackOption.MapWithout, input.back);

        Input.held.Add(KeyCode.Escape); // the cafe shows the map over itself
        Host.Frame();
        Assert.True(map.gameObject.activeSelf);
        Assert.True(origin.activeSelf);
        Assert.Equal(BackOption.Option, input.back);

        // Escape is still held for half a second, yet the option panel stays shut: the handler
        // acts on a new press, not on a held key.
        Host.Run(0.5f); // still held: the press counts once
        Assert.False(option.activeSelf);
        Input.held.Clear();
        // One frame with nothing held, so the next press counts as new.
        Host.Frame();
        PressBack(); // a new press opens the option panel
        Assert.True(option.activeSelf);
        // Keep closes the option panel again.
        input.Keep();
        Assert.False(option.activeSelf);

        map.ToOrigin();
        Assert.False(map.gameObject.activeSelf);
        // ToMap sets timeScale back to 1, so a paused game runs again on the map.
        Time.timeScale = 0;
        map.ToMap();
        Assert.Equal(1, Time.timeScale);
        Assert.False(origin.activeSelf);
        Assert.True(map.gameObject.activeSelf);

        map.ToCafe(); map.ToFind(); map.ToMy(); map.ToParttime(); map.ToShop(); map.ToTree();
        // SceneManager.loaded records scene names in call order; ToMy loads the villa scene.
        Assert.Equal(new[] { "cafe_scene", "find_scene", "villa_scene", "parttime_scene", "shop_scene", "tree_scene" }, SceneManager.loaded);
        input.Exit();
        Assert.True(Application.quitRequested);
    }

    /// <summary>
    /// After ToMap the back option is Option; ToOrigin then restores the option that belongs to the
    /// origin's name.
    /// </summary>
    [Theory]
    [InlineData("Find", BackOption.MapWithout)]
    [InlineData("Tree", BackOption.MapWithAction)]
    [InlineData("Shop", BackOption.Map)]
    public void ToOriginSetsTheBackOptionByTheOriginsName(string originName, BackOption expected)
    {
        Load();
        BuildMapScene(originName);
        map.ToMap();
        Assert.Equal(BackOption.Option, input.back);
        map.ToOrigin();
        Assert.Equal(expected, input.back);
        Assert.True(origin.activeSelf);
    }

    /// <summary>
    /// Columns: back option, then whether the origin and the map are shown and the action ran.
    /// Example: OnlyAction keeps the origin, shows no map and runs the action.
    /// </summary>
    [Theory]
    [InlineData(BackOption.Map, false, true, false)]
    [InlineData(BackOption.MapWithout, true, true, false)]
    [InlineData(BackOption.MapWithAction, false, true, true)]
    [InlineData(BackOption.OnlyAction, true, false, true)]
    public void BackKeyDoesWhatTheBackOptionSays(BackOption back, bool originShown, bool mapShown, bool actionRan)
    {
        Load();
        BuildMapScene("Villa");
        bool ran = false;
        // The back option set by the Villa origin is overwritten here, so the origin name has no
        // effect on this test.
        input.back = back;
        input.action = () => ran = true;
        PressBack();
        Assert.Equal(originShown, origin.activeSelf);
        Assert.Equal(mapShown, map.gameObject.activeSelf);
        Assert.Equal(actionRan, ran);
        // No option in this table is Option, so the option panel never opens.
        Assert.False(option.activeSelf);
    }

    /// <summary>
    /// Before the tutorial is done, a back press changes neither the map nor the back option.
    /// </summary>
    [Fact]
    public void BackKeyDoesNothingDuringTheTutorial()
    {
        Load(tutorialDone: false);
        BuildMapScene("Cafe");
        PressBack();
        Assert.False(map.gameObject.activeSelf);
        Assert.Equal(BackOption.MapWithout, input.back);
    }

    /// <summary>The settings panel with its code field and the three outcome panels (Success with a text child).</summary>
    static Settings BuildSettings()
    {
        Settings settings = new GameObject("Settings").AddComponent<Settings>();
        settings.input = new GameObject("Code").AddComponent<InputField>();
        settings.success = new GameObject("Success");
        new GameObject("Text").AddComponent<Text>().transform.SetParent(settings.success.transform, false);
        settings.fail = new GameObject("Fail");
        settings.notExist = new GameObject("NotExist");
        // All three outcome panels start hidden, so the asserts can tell which one EnterCode
        // showed.
        foreach (GameObject panel in new[] { settings.success, settings.fail, settings.notExist }) panel.SetActive(false);
        return settings;
    }

    [Fact]
    public void J13_SoundOffAndOnSaveTheSettingAndStopOrPlayTheMusic()
    {
        Load();
        Settings settings = BuildSettings();
        // StartLogo created the object tagged "music" with this AudioSource.
        AudioSource music = GameObject.FindGameObjectWithTag("music").GetComponent<AudioSource>();
        settings.SoundOff();
        Assert.False(music.isPlaying);
        // LoadSetting reads the save folder, so this checks the setting was saved and not only
        // changed in memory.
        Assert.False(SaveLoadMng.LoadSetting().PlayMusic);
        settings.SoundOn();
        Assert.True(music.isPlaying);
        Assert.True(SaveLoadMng.LoadSetting().PlayMusic);
    }

    /// <summary>
    /// The second value picks what the purchase gave: below 30 it is an item type index given ten
    /// times, 100 is a hundred tickets, and anything else is that many berries.
    /// </summary>
    [Theory]
    [InlineData("QBZFQN4SZUC4JRZ", 0)]      // 10 Bear items
    [InlineData("Q327W2QLX9HQRR8", 100)]    // 100 tickets
    [InlineData("WMJE5UT2ZYS7C5H", 10000)]  // 10000 berries
    [InlineData("4EQNH67BYZKM355", 20000)]  // 20000 berries
    public void RecordedPurchaseIsTakenBackOnce(string code, int buy)
    {
        Load();
        Inventory inventory = Singleton<InventoryMng>.Instance.Value;
        // What the purchase gave, and its record.
        if (buy < 30) inventory.Add((ItemType)buy, 10);
        else if (buy == 100) inventory.AddTicket(100);
        else inventory.Add(buy);
        // The purchase record is keyed by the same value, and a successful code removes that key
        // from the saved buy info.
        Singleton<BuyMng>.Instance.Add(buy);
        // Counts taken after the purchase, so that each amount must drop by exactly what was
        // given. Example: buy 10000 leaves items and tickets alone and takes 10000 berries.
        int items = inventory.CountItem((ItemType)0), tickets = inventory.Ticket, berries = inventory.Berry;

        Settings settings = BuildSettings();
        settings.input.text = code;
        settings.EnterCode();

        Assert.True(settings.success.activeSelf);
        Assert.Equal(items - (buy < 30 ? 10 : 0), inventory.CountItem((ItemType)0));
        Assert.Equal(tickets - (buy == 100 ? 100 : 0), inventory.Ticket);
        Assert.Equal(berries - (buy >= 10000 ? buy : 0), inventory.Berry);
        Assert.False(SaveLoadMng.LoadBuyInfo().BuyCnt.ContainsKey(buy));
        // The success text has two lines: a date and time, then a digit string.
        string[] lines = settings.success.GetComponentInChildren<Text>().text.Split('\n');
        Assert.Equal(2, lines.Length);
        Assert.True(System.DateTime.TryParse(lines[0], out _));
        // Each character's code plus 3, written in decimal, so 'A' (65) becomes "68"; the second
        // line starts with this and goes on with more digits.
        string derived = string.Concat(code.Select(c => (c + 3).ToString()));
        Assert.StartsWith(derived, lines[1]);
        Assert.True(lines[1].Length > derived.Length && lines[1].All(char.IsDigit));

        // The same code is entered again, after its record was removed.
        settings.input.text = code; // the record is gone: a second try fails
        settings.EnterCode();
        Assert.True(settings.fail.activeSelf);
    }

    [Fact]
    public void UnlistedCodeShowsNotExistAndUnrecordedPurchaseShowsFail()
    {
        Load();
        Inventory inventory = Singleton<InventoryMng>.Instance.Value;
        Settings settings = BuildSettings();
        settings.input.text = "NOT-A-CODE";
        settings.EnterCode();
        // A code not in the list shows NotExist and not Fail.
        Assert.True(settings.notExist.activeSelf);
        Assert.False(settings.fail.activeSelf);

        settings.input.text = "DXDN4XBNVE878T5"; // listed (Cat), never bought
        inventory.Add(ItemType.Cat, 10);
        settings.EnterCode();
        Assert.True(settings.fail.activeSelf);
        Assert.False(settings.success.activeSelf);
        // A listed code with no purchase record takes nothing away.
        Assert.Equal(10, inventory.CountItem(ItemType.Cat));
    }

    [Fact]
    public void J14_ManualPagesThroughFourteenPagesWithWrap()
    {
        ManualMng manual = new GameObject("Manual").AddComponent<ManualMng>();
        manual.contents = new GameObject("Contents").transform;
        manual.contents.SetParent(manual.transform, false);
        for (int i = 0; i < 14; i++)
        {
            var page = new GameObject("Page" + i);
            page.transform.SetParent(manual.contents, false);
            page.SetActive(false);
        }
        manual.gameObject.SetActive(false);
        // Indices of the pages that are active right now.
        int[] Shown() => Enumerable.Range(0, 14).Where(i => manual.contents.GetChild(i).gameObject.activeSelf).ToArray();

        manual.ManualOn();
        Assert.True(manual.gameObject.activeSelf);
        Assert.Equal(new[] { 0 }, Shown());
        // Paging back from the first page wraps to page 13, and forward from 13 wraps to 0.
        manual.ToPrev();
        Assert.Equal(new[] { 13 }, Shown());
        manual.ToNext();
        Assert.Equal(new[] { 0 }, Shown());
        // Thirteen steps forward from page 0 reach the last page.
        for (int i = 0; i < 13; i++) manual.ToNext();
        Assert.Equal(new[] { 13 }, Shown());
        manual.ToPrev();
        Assert.Equal(new[] { 12 }, Shown());
        manual.ManualOff();
        Assert.False(manual.gameObject.activeSelf);
        // ManualOff hides every page as well as the manual itself.
        Assert.Empty(Shown());
        manual.ManualOn();
        // Reopening starts again at page 0, not at page 12, where it was left.
        Assert.Equal(new[] { 0 }, Shown());
    }

    /// <summary>The shop scene: 7 item pages (hidden but the first), 7 level tabs, the event box with its label and picture.</summary>
    static ShopMng BuildShop()
    {
        ShopMng shop = new GameObject("Shop").AddComponent<ShopMng>();
        shop.item = new GameObject("Items").transform;
        shop.level = new GameObject("Levels").transform;
        for (int i = 0; i < 7; i++)
        {
            var page = new GameObject("Page" + i);
            page.transform.SetParent(shop.item, false);
            page.SetActive(false);
            new GameObject("Level" + i).transform.SetParent(shop.level, false);
        }
        shop.eventBox = new GameObject("EventBox").AddComponent<Button>();
        var label = new GameObject("Label");
        label.AddComponent<Text>();
        label.transform.SetParent(shop.eventBox.transform, false);
        // The label starts hidden; opening the event box shows it.
        label.SetActive(false);
        var picture = new GameObject("Picture");
        picture.AddComponent<Image>();
        picture.transform.SetParent(shop.eventBox.transform, false);
        // This frame runs Start, which shows the tabs and the first page.
        Host.Frame(); // Start
        return shop;
    }

    /// <summary>
    /// Active flags of the first seven children, in sibling order.
    /// </summary>
    static bool[] Active(Transform parent) => Enumerable.Range(0, 7).Select(i => parent.GetChild(i).gameObject.activeSelf).ToArray();

    [Fact]
    public void J15_ShopShowsTabsUpToTheStarLevelAndOpensUnlockedPages()
    {
        Load();
        Singleton<StoreMng>.Instance.Value.Star.UpgradeLevel();
        // Two upgrades lead to Star2, where the first three level tabs show.
        Singleton<StoreMng>.Instance.Value.Star.UpgradeLevel(); // Star2
        ShopMng shop = BuildShop();
        Assert.Equal(new[] { true, true, true, false, false, false, false }, Active(shop.level));
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Active(shop.item));
        // The event box is open because it has not been used today.
        Assert.True(shop.eventBox.interactable);

        // Page 3 has no shown tab, so opening it changes nothing.
        shop.OpenPage(3); // locked
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Active(shop.item));
        shop.OpenPage(2);
        Assert.Equal(new[] { false, false, true, false, false, false, false }, Active(shop.item));
        shop.OpenPage(2); // already open
        Assert.Equal(new[] { false, false, true, false, false, false, false }, Active(shop.item));
        shop.OpenPage(0);
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Active(shop.item));
    }

    /// <summary>
    /// Sums the counts of every inventory entry, so that one gift raises it by exactly one.
    /// </summary>
    static int Total(Inventory inventory)
    {
        int n = 0;
        inventory.ForEach((type, info) => n += info.Cnt);
        return n;
    }

    /// <summary>
    /// The seed decides which item the event gives: seed 14 gives one with the friend option, seed
    /// 1 one with the stat option.
    /// </summary>
    [Theory]
    [InlineData(14, ItemOption.friend)]
    [InlineData(1, ItemOption.stat)]
    public void EventBoxGivesAnItemOnceADay(int seed, ItemOption expected)
    {
        Load();
        Inventory inventory = Singleton<InventoryMng>.Instance.Value;
        int total = Total(inventory);
        ShopMng shop = BuildShop();
        // Random here is UnityEngine.Random, the generator the shop draws from.
        Random.InitState(seed);
        shop.GetEvent();

        Assert.False(shop.eventBox.interactable);
        Transform box = shop.eventBox.transform;
        Assert.True(box.GetChild(0).gameObject.activeSelf);
        Assert.Equal("당첨!", box.GetChild(0).GetComponent<Text>().text);
        // The picture's sprite name is an ItemType name, which tells which item was given.
        var shown = System.Enum.Parse<ItemType>(box.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Equal(expected, inventory.Get(shown).Meta.Option);
        Assert.Equal(total + 1, Total(inventory));

        // Later today, after a restart: the box stays shut.
        Host.Reset();
        // Managers are cleared and loaded again from the same save folder, so the shut box must
        // come from saved data.
        ClearManagers();
        Load();
        shop = BuildShop();
        Assert.False(shop.eventBox.interactable);
        Assert.True(shop.eventBox.transform.GetChild(0).gameObject.activeSelf);
    }
}
