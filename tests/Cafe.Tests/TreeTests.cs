/*
 * Each test gets a fresh instance, so the constructor's logo load and seed of 7 run before every
 * test. OpenTree registers four prefabs and builds the tree scene's named objects under an
 * inactive Tree object. It links TreeMng, MapMng and the InputController to each other, then
 * activates Tree and runs a frame. Visit, Serve, PlayRhythm, ClickOn and Back drive a visit in the
 * order the scene needs: pick two friends and contact them, choose one, serve dishes, play the
 * rhythm game, then click through the talk. Host.Run and Host.Frame move time on, so walking in,
 * berries and bubble delays happen without waiting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

/// <summary>J31 to J33: the tree scene's visit and talk, the dishes served in its rhythm game, and its berries.</summary>
public class TreeTests : GameTest
{
    /// <summary>
    /// OpenTree sets all of these; the per-friend talk test uses only bubble.
    /// </summary>
    GameObject tree, map;
    TreeMng mng;
    TreeBoard board;
    TreeFriendSelect picker;
    TreeMenuSelect basket;
    TreeGame game;
    TreeBubble bubble;
    InputController input;

    public TreeTests()
    {
        StartLogo();
        // A fixed seed keeps random choices, such as the food line and berry amounts, the same in
        // every run.
        UnityEngine.Random.InitState(7);
    }

    /// <summary>A bubble or label: an object with a Text below it.</summary>
    static GameObject Label(Transform parent, string name, bool active = true)
    {
        // The Text child is named "Text", and the active flag only applies to the outer object.
        GameObject go = Ui(parent, name, active);
        Ui<Text>(go.transform, "Text");
        return go;
    }

    static GameObject Prefab<T>(string path, Vector2 at, Vector2 size) where T : Component
    {
        // Each prefab root is named "Prefab", with its size and position set before it is
        // registered under the given path.
        var go = new GameObject("Prefab");
        go.AddComponent<RectTransform>().sizeDelta = size;
        go.transform.localPosition = at;
        // A RectTransform was added one line up, so for RectTransform only the size is needed and
        // no second component is added.
        if (typeof(T) != typeof(RectTransform)) go.AddComponent<T>();
        Resources.Register(path, go);
        return go;
    }

    /// <summary>The tree scene as it holds the objects the code looks up, then TreeMng.Awake.</summary>
    void OpenTree()
    {
        Prefab<RectTransform>(TreeFriendSelect.prefabPath, Vector2.zero, new Vector2(900, 720));
        Prefab<RectTransform>("prefab/tree/PagesBasket", Vector2.zero, new Vector2(900, 600));
        // Smiles start at x = -629; PlayRhythm clicks only when one is between 370 and 470.
        Prefab<Movement>("prefab/tree/Smile", new Vector2(-629, 0), new Vector2(100, 100));
        Prefab<TreeBerryClick>("prefab/tree/Berry", Vector2.zero, new Vector2(100, 100));

        tree = new GameObject("Tree");
        // Tree stays inactive while it is built, so TreeMng.Awake runs only at SetActive(true),
        // after every reference below is assigned.
        tree.SetActive(false);
        mng = tree.AddComponent<TreeMng>();
        input = new GameObject("Input").AddComponent<InputController>();
        map = new GameObject("Map");
        // Map starts hidden; Back after Done switches to it, and mapMng.origin lets ToOrigin
        // return to the tree.
        map.SetActive(false);
        MapMng mapMng = map.AddComponent<MapMng>();
        mapMng.origin = tree;
        mapMng.input = input;
        input.mapMng = mapMng;

        board = Ui<TreeBoard>(tree.transform, "TreeBoard");
        board.treeMng = mng;
        board.input = input;
        Transform b = board.transform;

        // The bubble's children are built in this order: Talk0, Talk1, Options, Answer, Happy.
        // Tests reach them by index 0 to 4, and berries are added after them from index 5.
        bubble = Ui<TreeBubble>(b, "Bubble");
        Label(bubble.transform, "Talk0", false);
        Label(bubble.transform, "Talk1", false);
        GameObject options = Ui(bubble.transform, "Options", false);
        Ui<Text>(options.transform, "Option0");
        Ui<Text>(options.transform, "Option1");
        Label(bubble.transform, "Answer", false);
        GameObject happy = Ui(bubble.transform, "Happy");
        Ui<Text>(happy.transform, "Happy0");
        Ui<Text>(happy.transform, "Happy1");

        Ui<Button>(b, "BtnBasket");
        // The name RythmGame is kept as the scene holds it; the game stays hidden until dishes
        // reach the table.
        game = Ui<TreeGame>(b, "RythmGame", false);
        game.stuffs = new SpriteAtlas();
        game.treeBubble = bubble;
        Ui<Image>(game.transform, "Menu");
        Ui(game.transform, "Info");
        Ui(game.transform, "Smiles");
        Ui<Image>(game.transform, "Gauge");
        Ui<Button>(game.transform, "ClickSmile");

        Movement friends = Ui<Movement>(b, "Friends");
        // The Friends row starts at (1005, 408); the Back test expects it there again after the
        // visit closes.
        friends.transform.localPosition = new Vector2(1005, 408);
        Ui<Image>(friends.transform, "Friend0");
        Ui<Image>(friends.transform, "Friend1");
        GameObject myBerry = Ui(b, "MyBerry");
        myBerry.AddComponent<MyBerry>();
        Label(myBerry.transform, "Total");
        Label(myBerry.transform, "Diff");
        GameObject choose = Ui(b, "ChooseFriend");
        Ui<Text>(choose.transform, "Name0");
        Ui<Text>(choose.transform, "Name1");
        Ui(b, "Pause");
        Ui(b, "BtnPause");
        GameObject table = Ui(b, "Table");
        // Dish0 to Dish5 start hidden; the serving test expects slot 0 to show on Dish0 and slot 1
        // on Dish4.
        for (int i = 0; i < 6; i++) Ui<Image>(table.transform, "Dish" + i, false);

        picker = Ui<TreeFriendSelect>(b, "FriendSelect");
        picker.stuffs = new SpriteAtlas();
        Ui(picker.transform, "NeedSelect");
        Ui(picker.transform, "PagesFriend");

        basket = Ui<TreeMenuSelect>(b, "Basket", false);
        // Check0 to Check5 under MenuSelect/Check mark the chosen slots, and CantChoose shows when
        // a choice is refused.
        GameObject check = Ui(Ui(basket.transform, "MenuSelect").transform, "Check");
        for (int i = 0; i < 6; i++) Ui(check.transform, "Check" + i, false);
        Ui(basket.transform, "CantChoose");
        Ui(basket.transform, "None", false);
        Ui(basket.transform, "PagesBasket");

        mng.treeBoard = board;
        mng.treeFrdSelect = picker;
        mng.treeMenuSelect = basket;
        mng.starShow1 = Ui<Image>(tree.transform, "Star1").gameObject.AddComponent<StarShow>();
        mng.starShow2 = Ui<Image>(tree.transform, "Star2").gameObject.AddComponent<StarShow>();
        tree.SetActive(true);
        Host.Frame();
    }

    static Friend Own(FriendType type, int story)
    {
        Friend f = Singleton<FriendMng>.Instance.Get(type);
        // Story is set on the catalog friend before it is owned; story 0 leaves the friend covered
        // "story" in the picker.
        f.Story = story;
        Singleton<MyFrdMng>.Instance.Value.Add(f);
        return f;
    }

    static PointerEventData At(Component c) => new PointerEventData(c.gameObject);

    /// <summary>
    /// First matches on charType and throws if no face shows that friend.
    /// </summary>
    FriendUI Face(FriendType type) => picker.GetComponentsInChildren<FriendUI>().First(f => f.charType == type);

    Transform Child(Component c, string path) => c.transform.Find(path);

    /// <summary>Picks two friends, lets them walk in and starts the talk with the first.</summary>
    void Visit(FriendType a, FriendType b)
    {
        picker.OnPointerClick(At(Face(a)));
        picker.OnPointerClick(At(Face(b)));
        picker.Contact();
        // Four seconds lets both friends walk in before ChooseFriend(0) takes the first listed
        // one.
        Host.Run(4);
        board.ChooseFriend(0);
    }

    /// <summary>Opens the basket, puts each dish in the given slot and takes them to the table.</summary>
    void Serve(params (MenuType dish, int slot)[] picks)
    {
        basket.Load();
        foreach (var (dish, slot) in picks)
        {
            // For each dish: click its menu entry, choose the slot, confirm. ClickToTable at the
            // end closes the basket and starts the rhythm game.
            basket.OnPointerClick(At(basket.GetComponentsInChildren<MenuUI>().First(m => m.info.Meta.Type == dish)));
            basket.ChooseMat(slot);
            basket.ClickSelect();
        }
        basket.ClickToTable();
    }

    /// <summary>Clicks whenever a smile is inside the window, until the rhythm game closes.</summary>
    void PlayRhythm()
    {
        Transform smiles = Child(game, "Smiles");
        // The 5000-frame cap makes a game that never closes fail at the Assert instead of looping
        // forever.
        for (int frame = 0; frame < 5000 && game.gameObject.activeSelf; frame++)
        {
            if (smiles.Cast<Transform>().Any(s => s.localPosition.x > 370 && s.localPosition.x < 470)) game.ClickSmile();
            Host.Frame();
        }
        Assert.False(game.gameObject.activeSelf);
    }

    /// <summary>Clicks the talk on, a second after each line, until the options or the end show.</summary>
    void ClickOn(Func<bool> until)
    {
        for (int i = 0; i < 10 && !until(); i++)
        {
            // Each click comes 1.02 seconds after the last, and at most 10 are made before until()
            // must hold.
            Host.Run(1.02f);
            bubble.OnPointerClick(At(bubble));
        }
        Assert.True(until());
    }

    /// <summary>
    /// Lines come from tree/&lt;type&gt;.txt under Resources.folder, so shown text must match a
    /// whole line of that file.
    /// </summary>
    static string[] Lines(FriendType type) => File.ReadAllLines(Path.Combine(Resources.folder, "tree", type + ".txt"));

    [Fact]
    public void VisitPicksTwoFriendsAndTheChosenOneTalksToTheEnd()
    {
        Friend bear = Own(FriendType.Bear, 1);
        Own(FriendType.Cat, 1);
        OpenTree();
        Visit(FriendType.Bear, FriendType.Cat);
        // Choosing the visitor gives it 0.5 friendship, and the ChooseFriend panel hides.
        Assert.Equal(0.5f, bear.Status.friendship);
        Assert.False(Child(board, "ChooseFriend").gameObject.activeSelf);

        // 3.1 seconds later the bubble asks for food; the check accepts any of three food words.
        Host.Run(3.1f);
        Assert.Contains(bubble.GetComponentsInChildren<Text>(), t => t.text.Contains("먹") || t.text.Contains("배고파") || t.text.Contains("좋아")); // asks for food

        Singleton<InventoryMng>.Instance.Value.Add(MenuType.ChocoCake0);
        Serve((MenuType.ChocoCake0, 0));
        PlayRhythm();
        Host.Frame();
        Text first = Child(bubble, "Talk0").GetComponentInChildren<Text>();
        // After the rhythm game ends, the next frame shows Bear's first talk line, taken from its
        // file.
        Assert.Contains(first.text, Lines(FriendType.Bear));

        ClickOn(() => Child(bubble, "Options").gameObject.activeSelf);
        Assert.Contains(Child(bubble, "Options/Option1").GetComponent<Text>().text, Lines(FriendType.Bear));
        bubble.SelectOption1();
        // The talk is clicked on until "행복 +5" shows; happiness then reads 90 and Bear's Quest[1,
        // 0] counts one.
        ClickOn(() => Child(bubble, "Happy/Happy0").GetComponent<Text>().text == "행복 +5");
        Assert.Equal(90, bear.Status.happiness);
        Assert.Equal(1, bear.Quest[1, 0].done);
        Host.Run(0.6f);
        // 0.6 seconds later the pause button is hidden, and one more click closes the answer.
        Assert.False(Child(board, "BtnPause").gameObject.activeSelf);
        bubble.OnPointerClick(At(bubble));
        Assert.False(Child(bubble, "Answer").gameObject.activeSelf);
    }

    void Back()
    {
        // Escape is held for exactly one frame, so each Back is one press; 0.4 seconds then lets
        // the step finish.
        Input.held.Add(KeyCode.Escape);
        Host.Frame();
        Input.held.Clear();
        Host.Run(0.4f);
    }

    [Fact]
    public void BackPausesAndPlaysTheVisitAndCloseResetsForANewOne()
    {
        Own(FriendType.Bear, 1);
        Own(FriendType.Cat, 2);
        Singleton<SettingMng>.Instance.Value.TutorialDone();
        OpenTree();
        Visit(FriendType.Bear, FriendType.Cat);
        // After 5.1 seconds of the visit, the first Back shows Pause and the second hides it
        // again, leaving BtnPause shown.
        Host.Run(5.1f);
        Back();
        Assert.True(Child(board, "Pause").gameObject.activeSelf);
        Back();
        Assert.False(Child(board, "Pause").gameObject.activeSelf);
        Assert.True(Child(board, "BtnPause").gameObject.activeSelf);

        // After Done, Back leaves for the map; ToOrigin brings the tree back with the picker
        // reset: two faces, no NeedSelect, Friends back in place.
        board.Done();
        Back();
        Assert.True(map.activeSelf);
        Assert.False(tree.activeSelf);
        map.GetComponent<MapMng>().ToOrigin();
        Assert.True(picker.gameObject.activeSelf);
        Assert.Equal(new Vector3(1005, 408, 0), Child(board, "Friends").localPosition);
        Assert.Equal(2, picker.GetComponentsInChildren<FriendUI>().Length);
        Assert.False(Child(picker, "NeedSelect").gameObject.activeSelf);
        // Five children means only the built bubble parts are left, with no berries.
        Assert.Equal(5, bubble.transform.childCount); // the berries went with the visit
    }

    [Fact]
    public void OnlyFriendsFreeAndWithAStoryArePickedAndAThirdPickReplacesTheOlder()
    {
        Friend bear = Own(FriendType.Bear, 1);
        Friend cat = Own(FriendType.Cat, 1);
        Friend deer = Own(FriendType.Deer, 3);
        Own(FriendType.Dog, 0);
        Own(FriendType.Rabbit, 1);
        // Rabbit is babysitting, so the picker covers it "already", and Dog with story 0 is
        // covered "story".
        Singleton<ParttimeDataMng>.Instance.Value.ChangeBabysitterFrd(FriendType.Rabbit);
        OpenTree();
        Assert.Equal("story", Face(FriendType.Dog).transform.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("already", Face(FriendType.Rabbit).transform.GetChild(0).GetComponent<Image>().sprite.name);

        // Clicks on the covered Dog and Rabbit pick nothing, so only Bear is picked and Contact
        // asks for a second friend.
        picker.OnPointerClick(At(Face(FriendType.Dog)));
        picker.OnPointerClick(At(Face(FriendType.Rabbit)));
        picker.OnPointerClick(At(Face(FriendType.Bear)));
        picker.Contact();
        Assert.True(Child(picker, "NeedSelect").gameObject.activeSelf);
        Assert.True(picker.gameObject.activeSelf);

        picker.OnPointerClick(At(Face(FriendType.Cat)));
        picker.OnPointerClick(At(Face(FriendType.Deer)));
        // Picking Cat and Deer after Bear drops Bear, the oldest pick, and its face loses its
        // mark.
        Assert.Equal(0, Face(FriendType.Bear).transform.childCount);
        picker.Contact();
        Host.Run(4);
        // Only the two visitors gain 0.5 friendship; Bear stays at 0, and the names are listed in
        // pick order.
        Assert.Equal(new[] { 0f, 0.5f, 0.5f }, new[] { bear, cat, deer }.Select(f => f.Status.friendship));
        Assert.Equal(new[] { cat.Name, deer.Name }, Child(board, "ChooseFriend").GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void ServedDishesLeaveTheBasketAndEachIsPlayedOntoItsTableSlot()
    {
        Own(FriendType.Bear, 1);
        Own(FriendType.Cat, 1);
        Inventory inventory = Singleton<InventoryMng>.Instance.Value;
        inventory.Add(MenuType.ChocoCake0);
        inventory.Add(MenuType.IcedAmericano0);
        inventory.Add(MenuType.IcedAmericano0);
        OpenTree();
        Visit(FriendType.Bear, FriendType.Cat);
        // ChocoCake0 goes to slot 1 and IcedAmericano0 to slot 0; each served dish leaves the
        // inventory once, so one of the two Americanos remains.
        Serve((MenuType.ChocoCake0, 1), (MenuType.IcedAmericano0, 0));
        Assert.Equal(0, inventory.CountMenu(MenuType.ChocoCake0));
        Assert.Equal(1, inventory.CountMenu(MenuType.IcedAmericano0));
        Assert.False(basket.gameObject.activeSelf);
        Assert.True(game.gameObject.activeSelf);
        Assert.False(Child(board, "BtnBasket").GetComponent<Button>().interactable);

        PlayRhythm();
        Transform table = Child(board, "Table");
        // Images are listed in child order, so the Americano on Dish0 comes before the cake on
        // Dish4.
        Assert.Equal(new[] { "IcedAmericano0", "ChocoCake0" }, table.GetComponentsInChildren<Image>().Select(i => i.sprite.name));
        Assert.True(table.GetChild(0).gameObject.activeSelf);
        Assert.True(table.GetChild(4).gameObject.activeSelf);
        Host.Frame();
        Assert.True(Child(bubble, "Talk0").gameObject.activeSelf);
    }

    [Fact]
    public void ASlotTakesADishNoMoreTimesThanHeldAndATakenSlotIsEmptied()
    {
        // Only one cake is held, so the cake can sit in one slot at a time.
        Singleton<InventoryMng>.Instance.Value.Add(MenuType.ChocoCake0);
        OpenTree();
        basket.Load();
        basket.OnPointerClick(At(basket.GetComponentInChildren<MenuUI>()));
        Transform check = Child(basket, "MenuSelect/Check");
        GameObject cant = Child(basket, "CantChoose").gameObject;
        basket.ChooseMat(2);
        // Slot 1 is refused while slot 2 holds the only cake; CantChoose shows and is gone again
        // after 1.1 seconds.
        basket.ChooseMat(1);
        Assert.True(check.GetChild(2).gameObject.activeSelf);
        Assert.False(check.GetChild(1).gameObject.activeSelf);
        Assert.True(cant.activeSelf);
        Host.Run(1.1f);
        Assert.False(cant.activeSelf);

        // Choosing a taken slot again empties it, so slot 1 can then take the cake.
        basket.ChooseMat(2);
        Assert.False(check.GetChild(2).gameObject.activeSelf);
        basket.ChooseMat(1);
        Assert.True(check.GetChild(1).gameObject.activeSelf);
        Assert.False(cant.activeSelf);
    }

    [Fact]
    public void RhythmCountsHitsInsideTheWindowAndAMissTakesOneBack()
    {
        Own(FriendType.Bear, 1);
        Own(FriendType.Cat, 1);
        Singleton<InventoryMng>.Instance.Value.Add(MenuType.ChocoCake0);
        OpenTree();
        Visit(FriendType.Bear, FriendType.Cat);
        Serve((MenuType.ChocoCake0, 0));
        Image gauge = Child(game, "Gauge").GetComponent<Image>();
        Transform smiles = Child(game, "Smiles");
        Func<bool> inWindow = () => smiles.Cast<Transform>().Any(s => s.localPosition.x > 370 && s.localPosition.x < 470);
        // A click with no smile in the window leaves the gauge at 0, so a miss does not push it
        // below zero; Info stays hidden.
        game.ClickSmile();
        Assert.Equal("0", gauge.sprite.name);
        Assert.False(Child(game, "Info").gameObject.activeSelf);
        // Host.Frame is the loop step, so frames run until two clicks landed inside the window.
        for (int hits = 0; hits < 2; Host.Frame())
            if (inWindow()) { game.ClickSmile(); hits++; }
        Assert.Equal("2", gauge.sprite.name);
        while (inWindow()) Host.Frame();
        game.ClickSmile();
        Assert.Equal("1", gauge.sprite.name);
    }

    [Fact]
    public void BerriesComeEveryFiveSecondsOfATalkAndAClickAddsOneToThree()
    {
        Own(FriendType.Bear, 1);
        Own(FriendType.Cat, 1);
        OpenTree();
        Visit(FriendType.Bear, FriendType.Cat);
        // At 4.9 seconds no berry exists yet; 0.2 seconds more passes five, and the first berry is
        // added as child 5.
        Host.Run(4.9f);
        Assert.Equal(5, bubble.transform.childCount);
        Host.Run(0.2f);
        TreeBerryClick berry = bubble.transform.GetChild(5).GetComponent<TreeBerryClick>();
        int before = Singleton<InventoryMng>.Instance.Value.Berry;
        // A click adds 1 to 3 berries, hides the berry and shows the new total and the gain as
        // "+n" under MyBerry.
        berry.ClickBerry();
        int gained = Singleton<InventoryMng>.Instance.Value.Berry - before;
        Assert.InRange(gained, 1, 3);
        Assert.False(berry.gameObject.activeSelf);
        Assert.Equal((before + gained).ToString(), Child(board, "MyBerry/Total").GetComponentInChildren<Text>().text);
        Assert.Equal("+" + gained, Child(board, "MyBerry/Diff").GetComponentInChildren<Text>().text);
        // Five seconds later the clicked berry is gone and a new one sits at child 5.
        Host.Run(5);
        Assert.Equal(6, bubble.transform.childCount); // the clicked one is gone at five seconds, a new one is there
        Assert.NotSame(berry.gameObject, bubble.transform.GetChild(5).gameObject);
    }

    /// <summary>The shipped tree text: every step a friend can be at, each talk and each option, read and shown to the end.</summary>
    [Fact]
    public void EveryFriendHasAWholeTalkForEachStepTalkAndOption()
    {
        OpenTree();
        // Covers every friend type, story 1 to 3, talk 0 to 2 and both options: 18 runs per
        // friend.
        foreach (FriendType type in Enum.GetValues(typeof(FriendType)))
            for (int story = 1; story <= 3; story++)
                for (int talk = 0; talk < 3; talk++)
                    for (int option = 0; option < 2; option++)
                    {
                        Friend f = Singleton<FriendMng>.Instance.Get(type);
                        f.Story = story;
                        // pos follows the option, so the run alternates the talk between position
                        // 0 and 1 and reads that position's Talk line.
                        int pos = option;
                        bubble.Init(pos, f, talk);
                        bubble.ShowBubbles();
                        Text friendLine = bubble.transform.GetChild(pos).GetComponentInChildren<Text>();
                        // Clicks go on until Options (child 2) shows; the line must never be
                        // empty, and the Assert stops the run after five clicks.
                        for (int i = 0; !bubble.transform.GetChild(2).gameObject.activeSelf; i++)
                        {
                            Assert.False(string.IsNullOrEmpty(friendLine.text), $"{type} {story} {talk}");
                            Host.Frame(1.1f);
                            bubble.OnPointerClick(At(bubble));
                            Assert.True(i < 5, $"{type} {story} {talk}");
                        }
                        Assert.All(bubble.transform.GetChild(2).GetComponentsInChildren<Text>(), t => Assert.False(string.IsNullOrEmpty(t.text)));
                        if (option == 0) bubble.SelectOption0(); else bubble.SelectOption1();
                        Text answer = bubble.transform.GetChild(3).GetComponentInChildren<Text>();
                        Text happy = bubble.transform.Find("Happy").GetChild(pos).GetComponent<Text>();
                        // After the choice, clicks go on until the Happy text at pos is filled,
                        // with the answer checked non-empty on each step.
                        for (int i = 0; happy.text == ""; i++)
                        {
                            Assert.False(string.IsNullOrEmpty(answer.text), $"{type} {story} {talk} {option}");
                            Host.Frame(1.1f);
                            bubble.OnPointerClick(At(bubble));
                            Assert.True(i < 5, $"{type} {story} {talk} {option}");
                        }
                        Assert.False(string.IsNullOrEmpty(answer.text), $"{type} {story} {talk} {option}");
                        // 2.2 seconds pass before Close resets the bubble for the next run.
                        Host.Frame(2.2f);
                        bubble.Close();
                    }
    }
}
