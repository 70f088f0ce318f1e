/*
 * Tests the villa scene end to end by building its UI hierarchy by hand from named GameObjects,
 * wiring the managers to it, then driving clicks, frames and timed runs. OpenVilla is the shared
 * setup. It runs the logo start-up, optionally marks the tutorial done and adds owned friends, and
 * registers the board prefabs in Resources. It then creates every child the components look up by
 * name and enables VillaMng last, so its Awake sees every field set. Page, Click, Find and Shown
 * find a board's cloned page, click one of its entries and read text or activity by object name.
 * Tests then assert on the singleton managers (MyFrdMng, InventoryMng, StoreMng, SettingMng) and
 * on the scene objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>J19 to J22: the villa scene, its friends board, friend info and stories, giving items and the tutorial.</summary>
public class VillaTests : GameTest
{
    /// <summary>
    /// Scene parts that OpenVilla assigns anew on each call; the tests read them after setup.
    /// </summary>
    VillaMng villa;
    MapMng map;
    MyFriendsBoard friendsBoard;
    FriendInfo friendInfo;
    StoryBoard storyBoard;
    MyItemBoard itemBoard;
    VillaTutorial tutorial;
    StarShow starShow;

    /// <summary>
    /// Makes an unparented UI object named after the last path segment, sizes its RectTransform and
    /// registers it under path, so code loading that path gets this object; registering the same
    /// path again replaces it, as a later test does to change the page size.
    /// </summary>
    static GameObject Prefab(string path, float width, float height)
    {
        GameObject page = Ui(null, path.Split('/').Last());
        page.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        Resources.Register(path, page);
        return page;
    }

    /// <summary>Loads the game as the logo does, then opens villa_scene as the scene holds it and runs VillaMng.Awake.</summary>
    void OpenVilla(bool tutorialDone = true, params FriendType[] owned)
    {
        StartLogo();
        // The tutorial flag must be set before VillaMng is enabled; the tutorial test passes false
        // so step 0 is showing on open.
        if (tutorialDone) Singleton<SettingMng>.Instance.Value.TutorialDone();
        // Owned friends are built from FriendMng data and added to MyFrdMng; friends not listed
        // show as dark faces on the board.
        foreach (FriendType type in owned)
            Singleton<MyFrdMng>.Instance.Value.Add(Singleton<FriendMng>.Instance.Get(type));

        // Both board prefabs are registered before VillaMng wakes, since the boards clone their
        // pages from them.
        Prefab(MyFriendsBoard.prefabPath, 1056, 1000);
        Prefab(MyItemBoard.prefabPath, 800, 500);

        Transform canvas = Ui(null, "Villa").transform;
        friendsBoard = Ui<MyFriendsBoard>(canvas, "MyFriends");
        starShow = Ui<StarShow>(canvas, "StarShow");
        // StarShow needs an Image on its own object; the rank test reads that Image's sprite name
        // after the star level rises.
        starShow.gameObject.AddComponent<Image>();
        Transform starInfo = Ui(starShow.transform, "Info").transform;
        Ui<Text>(starInfo, "FriendCount");
        Ui<Text>(starInfo, "Progress");

        friendInfo = Ui<FriendInfo>(canvas, "FriendInfo");
        // A new SpriteAtlas is set on quests before Awake; the quest test reads the icon's sprite
        // name, expecting Babysitter.
        friendInfo.quests = new UnityEngine.U2D.SpriteAtlas();
        Transform fi = friendInfo.transform;
        Ui<Image>(fi, "FriendPos");
        Ui<Text>(fi, "Name");
        Transform storyBtns = Ui(fi, "StoryBtn").transform;
        // Four story buttons start hidden; after the first story is read only Story0 is expected
        // to be active.
        for (int i = 0; i < 4; i++) Ui<Button>(storyBtns, "Story" + i, false);
        // StarUp starts hidden and is expected to show only once the star rank rises.
        Ui(fi, "StarUp", false);
        Ui<Text>(fi, "StoryText");
        Ui<Button>(fi, "BtnStory");
        // Each of the six stats gets a Text named stat plus "Text" and a Slider named stat, the
        // names Find and GameObject.Find use in the tests.
        foreach (string stat in new[] { "Friendship", "Happiness", "Curiosity", "Courage", "Consider", "Confidence" })
        {
            Ui<Text>(fi, stat + "Text");
            Ui<Slider>(fi, stat);
        }
        Ui(fi, "PagesQuest");

        storyBoard = Ui<StoryBoard>(canvas, "Story");
        Ui<Image>(storyBoard.transform, "Friend");
        Ui<Text>(Ui(storyBoard.transform, "Content").transform, "Text");

        // The item board starts inactive; opening an owned friend is expected to activate it
        // together with FriendInfo.
        itemBoard = Ui<MyItemBoard>(canvas, "MyItems", false);
        Ui(itemBoard.transform, "None", false);
        // Option/Status sits beside the boards under the canvas, so Shown on the item board's
        // parent can check Option; its HappinessText is read by full path to pick it over the
        // friend panel's text of the same name.
        Transform status = Ui(Ui(canvas, "Option").transform, "Status").transform;
        Ui<Image>(status, "ItemImage");
        foreach (string stat in new[] { "Happiness", "Curiosity", "Courage", "Consider", "Confidence" })
            Ui<Text>(status, stat + "Text");

        tutorial = Ui<VillaTutorial>(canvas, "Tutorial");
        // Four tutorial steps start hidden; with the tutorial not done, only Step0 is expected
        // active after setup.
        for (int i = 0; i < 4; i++) Ui(tutorial.transform, "Step" + i, false);

        // The map starts inactive; the Escape test expects it to be active after the back key is
        // handled.
        map = Ui<MapMng>(null, "Map", false);
        map.origin = canvas.gameObject;
        StarShow starShow1 = Ui<StarShow>(map.transform, "MapStar");
        starShow1.gameObject.AddComponent<Image>();

        GameObject input = new GameObject("Input");
        InputController controller = input.AddComponent<InputController>();
        // MapWithAction is the back behaviour the Escape test relies on: the friend panel and item
        // board close and the map shows.
        controller.back = BackOption.MapWithAction;
        controller.mapMng = map;
        map.input = controller;

        friendsBoard.friendInfo = friendInfo.gameObject;
        friendsBoard.itemBoard = itemBoard.gameObject;

        // The object is deactivated before AddComponent so VillaMng.Awake waits until every field
        // below is set; SetActive(true) then runs Awake with the wiring in place, and Host.Frame
        // lets the first frame run.
        GameObject mng = new GameObject("VillaMng");
        mng.SetActive(false);
        villa = mng.AddComponent<VillaMng>();
        villa.input = controller;
        villa.myFriendsBoard = friendsBoard;
        villa.friendInfo = friendInfo;
        villa.myItemBoard = itemBoard;
        villa.tutorial = tutorial;
        villa.starShow1 = starShow1;
        villa.starShow2 = starShow;
        mng.SetActive(true);
        Host.Frame();

        // The quest page prefab, registered after the scene's own PagesQuest was looked up by name.
        GameObject quest = Prefab("prefab/villa/PagesQuest", 600, 200);
        // Icon, Goal and Done are the children the quest test reads from each cloned quest page.
        Ui<Image>(quest.transform, "Icon");
        Ui<Text>(quest.transform, "Goal");
        Ui<Text>(quest.transform, "Done");
    }

    /// <summary>
    /// Returns the first active child whose name ends in "(Clone)", meaning the board's current
    /// cloned page; hidden pages are skipped and First throws if no page is showing.
    /// </summary>
    static Transform Page(Component board) =>
        board.transform.Cast<Transform>().First(p => p.gameObject.activeSelf && p.name.EndsWith("(Clone)"));

    /// <summary>
    /// GameObject.Find matches only active objects, so this throws when the named object is hidden.
    /// </summary>
    static string Find(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Checks activeSelf only, so a child of a hidden parent still counts as shown.
    /// </summary>
    static bool Shown(Component parent, string child) => parent.transform.Find(child).gameObject.activeSelf;

    /// <summary>
    /// The click goes to the board itself, and the event carries the entry object found on the
    /// current page.
    /// </summary>
    void Click(Component board, string child) =>
        ((IPointerClickHandler)board).OnPointerClick(new PointerEventData(Page(board).Find(child).gameObject));

    /// <summary>
    /// Returns the owned Friend from MyFrdMng so a test can change its story, quests or stats and
    /// see them on the panel.
    /// </summary>
    Friend Open(FriendType type)
    {
        Click(friendsBoard, type.ToString());
        return Singleton<MyFrdMng>.Instance.Value.Get(type);
    }

    [Fact]
    public void FriendsBoardShowsOwnedAndDarkFacesAndOpensOwnedOnes()
    {
        OpenVilla(true, FriendType.Dog);

        Transform page = Page(friendsBoard);
        Assert.Equal(new[] { "Rabbit", "Dog", "Deer", "Lesser", "Dog6" }, page.Cast<Transform>().Select(t => t.name));
        Assert.Equal(FriendType.Dog, page.Find("Dog").GetComponent<FriendUI>().info.Type);
        Assert.Null(page.Find("Rabbit").GetComponent<FriendUI>().info);
        Assert.Equal("10 / 10", page.Find("Rabbit/count").GetComponent<Text>().text);
        Assert.Equal("0 / 10", page.Find("Deer/count").GetComponent<Text>().text);
        // One owned friend among the five listed entries gives 1/5.
        Assert.Equal("1/5", starShow.transform.Find("Info/FriendCount").GetComponent<Text>().text);

        // Clicking an unowned face opens neither panel.
        Click(friendsBoard, "Rabbit");
        Assert.False(friendInfo.gameObject.activeSelf);
        Assert.False(itemBoard.gameObject.activeSelf);

        Open(FriendType.Dog);
        Assert.True(friendInfo.gameObject.activeSelf);
        Assert.True(itemBoard.gameObject.activeSelf);
        Assert.Equal("몽몽", friendInfo.transform.Find("Name").GetComponent<Text>().text);

        // Holding Escape and running one frame lets the InputController act on the back key.
        Input.held.Add(KeyCode.Escape);
        Host.Frame();
        Assert.False(friendInfo.gameObject.activeSelf);
        Assert.False(itemBoard.gameObject.activeSelf);
        Assert.True(map.gameObject.activeSelf);
    }

    [Fact]
    public void FriendInfoShowsStatsAndQuestsAndTheStoryOpensOnceTheyAreDone()
    {
        OpenVilla(true, FriendType.Dog);
        Friend dog = Open(FriendType.Dog);
        Assert.Equal("0.1", Find("FriendshipText"));
        Assert.Equal("85", Find("HappinessText"));
        Assert.Equal("20", Find("CourageText"));
        Assert.Equal(0.2f, GameObject.Find("Courage").GetComponent<Slider>().value);
        Assert.Equal("첫 번째 이야기", Find("StoryText"));
        Assert.False(Shown(friendInfo, "BtnStory"));

        Transform quests = GameObject.Find("PagesQuest").transform;
        Assert.Equal(new[] { true, false }, quests.Cast<Transform>().Select(q => q.gameObject.activeSelf));
        Assert.Equal(new[] { "Babysitter", "3번 가기", "0번 완료" }, new[] { quests.GetChild(0).GetComponentInChildren<Image>().sprite.name,
            Find("Goal"), Find("Done") });
        friendInfo.NextPage();
        Assert.True(quests.GetChild(1).gameObject.activeSelf);
        friendInfo.NextPage();
        Assert.True(quests.GetChild(0).gameObject.activeSelf);
        friendInfo.PrevPage();
        Assert.Equal(new[] { false, true }, quests.Cast<Transform>().Select(q => q.gameObject.activeSelf));

        // Filling both chapter 0 quests to 3 completes the chapter; the panel is closed and a
        // frame run before reopening so it is rebuilt, moving Friendship from 0.1 to 0.2.
        dog.Quest[0, 0].done = 3;
        dog.Quest[0, 1].done = 3;
        villa.Close();
        Host.Frame();
        Open(FriendType.Dog);
        Assert.Equal("0.2", Find("FriendshipText"));
        Assert.True(Shown(friendInfo, "BtnStory"));

        int berry = Singleton<InventoryMng>.Instance.Value.Berry;
        // Reading the first story pays 100 berries, moves Story to 1 and hides BtnStory until the
        // next chapter's quests are done.
        friendInfo.ShowStory();
        Assert.Equal(1, dog.Story);
        Assert.Equal(berry + 100, Singleton<InventoryMng>.Instance.Value.Berry);
        Assert.Equal("두 번째 이야기", Find("StoryText"));
        Assert.False(Shown(friendInfo, "BtnStory"));
        Assert.Equal(new[] { true, false, false, false }, friendInfo.transform.Find("StoryBtn").Cast<Transform>().Select(b => b.gameObject.activeSelf));

        Assert.True(storyBoard.gameObject.activeSelf);
        Assert.Equal("몽몽 walks past the cafe, then walks back. Maybe just one look inside.", Find("Text"));
        storyBoard.NextPage();
        Assert.StartsWith("The barista serves butter cookies.", Find("Text"));
        storyBoard.NextPage(); // the last page stays
        // NextStory from the last page leaves the same text in place.
        storyBoard.NextStory();
        Assert.StartsWith("The barista serves butter cookies.", Find("Text"));
        storyBoard.PrevPage();
        storyBoard.PrevPage(); // the first page stays
        Assert.StartsWith("몽몽 walks past the cafe", Find("Text"));
        // Zooming in gives font size 40; clearing and reloading SettingMng then shows index 1 was
        // saved, not just held in memory.
        storyBoard.FontZoomIn();
        Assert.Equal(40, GameObject.Find("Text").GetComponent<Text>().fontSize);
        Singleton<SettingMng>.Instance.Clear();
        Singleton<SettingMng>.Instance.Load();
        Assert.Equal(1, Singleton<SettingMng>.Instance.Value.FontSizeIdx);
    }

    [Fact]
    public void LastChapterCountsTowardTheStarRank()
    {
        OpenVilla(true, FriendType.Dog, FriendType.Rabbit, FriendType.Deer);
        Text progress = starShow.transform.Find("Info/Progress").GetComponent<Text>();
        Assert.Equal("0/3", progress.text);
        FriendType[] types = { FriendType.Dog, FriendType.Rabbit, FriendType.Deer };
        for (int n = 0; n < 3; n++)
        {
            Friend friend = Singleton<MyFrdMng>.Instance.Value.Get(types[n]);
            // Starting at Story 2 with chapters 2 and 3 filled to their times lets two ShowStory
            // calls finish the friend: the first pays 200 berries and the second 100 more, for 300
            // in total and Story 4.
            friend.Story = 2;
            for (int s = 2; s < 4; s++)
                for (int i = 0; i < 3; i++) friend.Quest[s, i].done = friend.Quest[s, i].times;
            Open(types[n]);
            int berry = Singleton<InventoryMng>.Instance.Value.Berry;
            friendInfo.ShowStory();
            Assert.Equal(berry + 200, Singleton<InventoryMng>.Instance.Value.Berry);
            Assert.Equal("마지막 이야기", Find("StoryText"));
            friendInfo.ShowStory();
            Assert.Equal(4, friend.Story);
            Assert.Equal(berry + 300, Singleton<InventoryMng>.Instance.Value.Berry);
            // Progress counts finished friends, 1/3 then 2/3; the third finish raises the star to
            // level 1, shows StarUp, switches the sprite to "1", and after a frame the board lists
            // 8 entries.
            if (n < 2)
            {
                Assert.Equal(n + 1 + "/3", progress.text);
                Assert.False(Shown(friendInfo, "StarUp"));
            }
            else
            {
                Assert.Equal(1, Singleton<StoreMng>.Instance.Value.Star.Level);
                Assert.True(Shown(friendInfo, "StarUp"));
                Assert.Equal("1", starShow.GetComponent<Image>().sprite.name);
                Assert.Equal("3/8", starShow.transform.Find("Info/FriendCount").GetComponent<Text>().text);
                Host.Frame();
                Assert.Equal(8, friendsBoard.GetComponentsInChildren<FriendUI>(true).Length);
            }
            // Closing and running a frame between friends lets the next Open show a fresh panel.
            villa.Close();
            Host.Frame();
        }
    }

    /// <summary>
    /// Chapter 0 needs 3 on each of two quests and chapter 1 needs 5 on each of three; one short
    /// quest, in either order, keeps the button hidden.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { 2, 3 }, false)]
    [InlineData(0, new[] { 3, 2 }, false)]
    [InlineData(0, new[] { 3, 3 }, true)]
    [InlineData(1, new[] { 5, 5, 4 }, false)]
    [InlineData(1, new[] { 5, 5, 5 }, true)]
    public void StoryButtonShowsOnlyWhenEveryQuestOfTheChapterIsDone(int story, int[] done, bool shown)
    {
        OpenVilla(true, FriendType.Dog);
        Friend dog = Singleton<MyFrdMng>.Instance.Value.Get(FriendType.Dog);
        dog.Story = story;
        for (int i = 0; i < done.Length; i++) dog.Quest[story, i].done = done[i];
        Open(FriendType.Dog);
        Assert.Equal(shown, Shown(friendInfo, "BtnStory"));
    }

    [Fact]
    public void StarRankMovesUpAtEachGoalAndStopsAtTheLastRank()
    {
        StartLogo();
        StarInfo star = Singleton<StoreMng>.Instance.Value.Star;
        // ToArray runs the Where once, so AddDone is called exactly once for each n from 1 to 32
        // and n is kept when that call returns true.
        int[] ups = Enumerable.Range(1, 32).Where(n => star.AddDone()).ToArray();
        Assert.Equal(new[] { 3, 6, 10, 14, 17, 22 }, ups);
        // After the sixth rise at 22 the level stays at 6, yet the count keeps going, so the
        // status reads 32/30.
        Assert.Equal(6, star.Level);
        Assert.Equal("32/30", star.StatusText());
    }

    [Fact]
    public void GivingAnItemRaisesTheFriendsStatsUpTo100AndTakesOne()
    {
        OpenVilla(true, FriendType.Dog);
        Inventory inventory = Singleton<InventoryMng>.Instance.Value;
        // Taking away all 10 rabbit items leaves Dog items as the only entries, so the board can
        // later run empty.
        inventory.Sub(ItemType.Rabbit, 10);
        Friend dog = Open(FriendType.Dog);
        Click(itemBoard, "Dog");
        Assert.True(Shown(itemBoard.transform.parent, "Option"));
        Assert.Equal("+5", GameObject.Find("Option/Status/HappinessText").GetComponent<Text>().text);

        // One Dog item takes happiness from 85 to 90 and the stock from 10 to 9; three more would
        // reach 105 but stop at 100.
        itemBoard.Give();
        Assert.Equal(90, dog.Status.happiness);
        Assert.Equal(6, dog.Status.curiosity);
        Assert.Equal(9, inventory.CountItem(ItemType.Dog));
        Assert.Equal("9", Page(itemBoard).Find("Dog/count").GetComponent<Text>().text);
        Assert.Equal("90", Find("HappinessText"));
        for (int i = 0; i < 3; i++) itemBoard.Give();
        Assert.Equal(100, dog.Status.happiness);

        // Stock is 6 after four gifts; taking 5 leaves 1, and the last gift empties it, so the
        // board stays open showing None with no item entries.
        inventory.Sub(ItemType.Dog, 5);
        itemBoard.Give();
        Host.Frame();
        Assert.Equal(0, inventory.CountItem(ItemType.Dog));
        Assert.True(itemBoard.gameObject.activeSelf);
        Assert.True(Shown(itemBoard, "None"));
        Assert.Empty(itemBoard.GetComponentsInChildren<ItemUI>(true));
    }

    [Fact]
    public void AnItemOnALaterPageIsGivenAndTheFriendPanelFollows()
    {
        OpenVilla(true, FriendType.Dog);
        // Registering the item prefab again after setup replaces the 800 by 500 one, so Next moves
        // to the page holding Rabbit, the second entry.
        Prefab(MyItemBoard.prefabPath, 170, 170);   // one entry a page
        Friend dog = Open(FriendType.Dog);
        itemBoard.Next();
        Click(itemBoard, "Rabbit");
        itemBoard.Give();
        Assert.Equal("9", Page(itemBoard).Find("Rabbit/count").GetComponent<Text>().text);
        Assert.Equal(dog.Status.happiness.ToString(), Find("HappinessText"));
    }

    [Fact]
    public void StatItemIsListedOnlyForItsFriend()
    {
        OpenVilla(true, FriendType.Dog, FriendType.Rabbit);
        // dog00 and rabbit00 are stat items, expected only on their own friend's list after Dog
        // and Rabbit.
        Singleton<InventoryMng>.Instance.Value.Add(ItemType.dog00, 1);
        Singleton<InventoryMng>.Instance.Value.Add(ItemType.rabbit00, 2);
        Open(FriendType.Dog);
        Assert.Equal(new[] { "Dog", "Rabbit", "dog00" }, Page(itemBoard).Cast<Transform>().Select(t => t.name));
        villa.Close();
        Host.Frame();
        Open(FriendType.Rabbit);
        Assert.Equal(new[] { "Dog", "Rabbit", "rabbit00" }, Page(itemBoard).Cast<Transform>().Select(t => t.name));
        // GetComponentsInChildren with true also counts hidden pages, so after a frame only Dog's
        // three entries may be left on the board.
        Open(FriendType.Dog); // another friend opened over the first
        Host.Frame();
        Assert.Equal(new[] { "Dog", "Rabbit", "dog00" }, itemBoard.GetComponentsInChildren<ItemUI>(true).Select(i => i.name));
    }

    [Fact]
    public void TutorialStepsMoveOnWithTapsAfterADelayAndEndSaved()
    {
        OpenVilla(false);
        var tap = new PointerEventData(tutorial.gameObject);
        bool[] Steps() => tutorial.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { true, false, false, false }, Steps());
        // A tap 0.5 s into step 0 does not move on, while one 0.8 s in does.
        Host.Run(0.5f);
        tutorial.OnPointerClick(tap);
        Assert.Equal(new[] { true, false, false, false }, Steps());
        for (int step = 1; step < 4; step++)
        {
            Host.Run(0.3f);
            tutorial.OnPointerClick(tap);
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i == step), Steps());
            // A second tap right after a step appears is ignored.
            tutorial.OnPointerClick(tap);
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i == step), Steps());
            Host.Run(0.5f);
        }
        Host.Run(0.3f);
        // The tap after Step3 hides the tutorial; reloading SettingMng shows IsTutorial was saved
        // as false.
        tutorial.OnPointerClick(tap);
        Assert.False(tutorial.gameObject.activeSelf);
        Singleton<SettingMng>.Instance.Clear();
        Singleton<SettingMng>.Instance.Load();
        Assert.False(Singleton<SettingMng>.Instance.Value.IsTutorial);
    }
}
