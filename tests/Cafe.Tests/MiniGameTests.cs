/*
 * Plays the four part-time mini-games, babysitter, sandwich, delivery and salon, through to their
 * result panels and checks what the finished job pays. SendDog loads the game, sends Dog to one
 * job, opens its scene and seeds Random with 7, so that every run sees the same bubbles, orders
 * and boxes. Each scene builder makes the canvas with the back-key handler and the GameDone and
 * DoneBoard panel, then the named children its board looks up, and adds the game's Mng last,
 * pointing at the board. The play helpers act as a quick player: they read the board's state from
 * child names, sprite names and active flags, act on it, and advance frames until the result panel
 * shows (Over). Two helpers read the private bubbleChoice and menu fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

// J27 to J30: the four part-time mini-games, each ending in GameDone and DoneBoard.
public class MiniGameTests : GameTest
{
    /// <summary>
    /// Dog is the friend sent to every job here; Over turns true once GameDone's panel is active.
    /// </summary>
    Friend dog;
    GameDone done;
    bool Over => done.gameObject.activeSelf;

    // The part-time board has sent Dog to the job; then the game's scene opens.
    void SendDog(Parttime job, string scene)
    {
        StartLogo();
        // This must follow StartLogo, which loads the settings it marks.
        Singleton<SettingMng>.Instance.Value.TutorialDone(); // a player past the villa tutorial
        dog = Singleton<FriendMng>.Instance.Get(FriendType.Dog);
        Singleton<MyFrdMng>.Instance.Value.Add(dog);
        ParttimeData data = Singleton<ParttimeDataMng>.Instance.Value;
        switch (job)
        {
            // For each job, the time is set and Dog is assigned; AssertDone later checks that all
            // four assignments are empty again.
            case Parttime.Babysitter: data.ChangeBabysitterTime(); data.ChangeBabysitterFrd(FriendType.Dog); break;
            case Parttime.Sandwich: data.ChangeSandwichTime(); data.ChangeSandwichFrd(FriendType.Dog); break;
            case Parttime.Delivery: data.ChangeDeliveryTime(); data.ChangeDeliveryFrd(FriendType.Dog); break;
            case Parttime.Salon: data.ChangeSalonTime(); data.ChangeSalonFrd(FriendType.Dog); break;
        }
        // The scene opens only after the job data is set, and one frame lets the loaded scene
        // start.
        SceneManager.LoadScene(scene);
        Host.Frame();
        // Seeded after the scene loads, so the games' random choices repeat; a test may seed again
        // afterwards.
        UnityEngine.Random.InitState(7);
    }

    /// <summary>
    /// A UI object under the parent, or a root object when the parent is null.
    /// </summary>
    static GameObject Child(GameObject parent, string name) => Ui(parent?.transform, name);

    static T Add<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();
    static bool On(Transform t, string path) => t.Find(path).gameObject.activeSelf;

    // The canvas, centred on the screen, with the back key (its action) and the result panel.
    static GameObject Canvas(out InputController input, out GameDone done)
    {
        GameObject canvas = Child(null, "Canvas");
        canvas.transform.localPosition = new Vector2(540, 960);
        input = Add<InputController>(canvas, "Input");
        // OnlyAction makes the back key run the board's action and never show a map.
        input.back = BackOption.OnlyAction;
        GameObject panel = Child(canvas, "GameDone");
        done = panel.AddComponent<GameDone>();
        DoneBoard board = done.doneBoard = panel.AddComponent<DoneBoard>();
        done.memo = Add<Text>(panel, "Memo");
        done.failReason = Child(panel, "FailReason");
        board.charPos = Add<Image>(panel, "Char");
        board.get = Add<Text>(panel, "Get");
        board.lost = Add<Text>(panel, "Lost");
        GameObject items = Child(panel, "ItemGet");
        board.itemGet = items.transform;
        // Rows Get1 to Get3 hold one, two and three item images; DoneBoard shows the row for the
        // tier, and Tier reads the last row shown.
        for (int n = 1; n <= 3; n++)
        {
            GameObject row = Child(items, "Get" + n);
            for (int i = 0; i < n; i++) Add<Image>(row, "Item" + i);
            row.SetActive(false); // shown by tier
        }
        return canvas;
    }

    static void Back()
    {
        Input.held.Add(KeyCode.Escape);
        Host.Frame();
        Input.held.Clear();
        // Time passes after the release so that the next Back counts as a new press.
        Host.Run(0.4f);
    }

    // J27 babysitter

    BabysitterBoard baby;

    void BabysitterScene()
    {
        SendDog(Parttime.Babysitter, "babysitter_scene");
        GameObject canvas = Canvas(out InputController input, out done);
        GameObject board = Child(canvas, "Babysitter");
        baby = board.AddComponent<BabysitterBoard>();
        baby.input = input;
        baby.stuffs = new SpriteAtlas();
        Add<Image>(board, "Level").gameObject.AddComponent<Movement>();
        Add<Image>(board, "Info");
        Child(board, "Pause");
        Child(board, "Success");
        GameObject babies = Child(board, "Baby");
        // Three babies, each with a collider tagged "col" that a dragged item meets.
        for (int i = 0; i < 3; i++) Add<Image>(babies, i + "Baby").gameObject.AddComponent<BoxCollider2D>().tag = "col";
        GameObject bubbles = Child(board, "Bubble");
        // Six bubbles, two for each baby, so bubble b belongs to baby b / 2; bubble 5, for
        // example, belongs to baby 2.
        for (int i = 0; i < 6; i++) Add<Image>(Child(bubbles, "Bubble" + i), "Stuff");
        GameObject stuffs = Child(board, "Stuffs");
        for (int i = 0; i < 6; i++)
        {
            GameObject item = Child(stuffs, i + "Item");
            // The six items lie in a row at y -800, item i at x -300 + 120 i, so item 5 is at x
            // 300.
            item.transform.localPosition = new Vector2(-300 + 120 * i, -800);
            item.AddComponent<Drag>();
            item.AddComponent<Giving>();
        }
        // The Mng comes last, once every child the board looks up exists.
        Add<BabysitterMng>(canvas, "Mng").babysitter = baby;
        (this.babies, this.bubbles, items) = (babies.transform, bubbles.transform, stuffs.transform);
    }

    /// <summary>
    /// The bubble, baby and item parents that BabysitterScene stores for the helpers.
    /// </summary>
    Transform babies, bubbles, items;
    Transform BabyT(int i) => babies.GetChild(i);

    // Drags the item onto the baby: physics reports the stay, the drop, and the next stay.
    void Give(int item, int babyIdx)
    {
        Drag drag = items.GetChild(item).GetComponent<Drag>();
        Collider2D col = BabyT(babyIdx).GetComponent<Collider2D>();
        // The drag is moved to the baby's world position, so the item lies over the baby when the
        // trigger calls arrive.
        drag.OnBeginDrag(new PointerEventData(drag.gameObject));
        drag.OnDrag(new PointerEventData { position = BabyT(babyIdx).position });
        Host.Frame();
        // SendMessage calls OnTriggerStay2D on every component of the item's object, so both Drag
        // and Giving receive it.
        drag.SendMessage("OnTriggerStay2D", col);
        drag.OnEndDrag(new PointerEventData { position = BabyT(babyIdx).position });
        drag.SendMessage("OnTriggerStay2D", col);
    }

    // The shown bubbles: index and the item digit its picture asks for.
    (int bubble, int item)[] Bubbles() => Enumerable.Range(0, 6)
        .Select(i => bubbles.GetChild(i))
        .Where(t => t.gameObject.activeSelf)
        .Select(t => (t.GetSiblingIndex(), t.Find("Stuff").GetComponent<Image>().sprite.name.Last() - '0'))
        .ToArray();

    // The result tier DoneBoard showed: the row of items it filled (none for tier 0).
    int Tier() => Enumerable.Range(1, 3).LastOrDefault(n => done.doneBoard.itemGet.GetChild(n - 1).gameObject.activeSelf);

    // GameDone shows the result and DoneBoard pays Dog's job: berries, happiness, quest, the slot freed.
    void AssertDone(bool won, int tier, QuestType quest)
    {
        // The result panel is shown, and FailReason is shown only for a loss.
        Assert.True(Over);
        Assert.Equal(!won, done.failReason.activeSelf);
        Assert.Equal(tier, Tier());
        // The same 215 berries whether the game was won or lost; the delivery test that leaves
        // early keeps 200, so a finished job here adds 15.
        Assert.Equal(215, Singleton<InventoryMng>.Instance.Value.Berry);
        Assert.Equal(80, dog.Status.happiness);
        // Only the babysitter and delivery quests expect done to be 1: babysitter at Quest[0, 0],
        // delivery at Quest[0, 1]; sandwich and salon expect 0 at Quest[0, 0].
        Assert.Equal(quest == QuestType.Babysitter || quest == QuestType.Delivery ? 1 : 0, dog.Quest[0, quest == QuestType.Delivery ? 1 : 0].done);
        ParttimeData data = Singleton<ParttimeDataMng>.Instance.Value;
        // No job may still hold a friend once the game is over.
        Assert.Null(new[] { data.BabysitterFrd, data.SandwichFrd, data.DeliveryFrd, data.SalonFrd }.FirstOrDefault(f => f != null));
    }

    /// <summary>
    /// The level banner's sprite name, such as "level4".
    /// </summary>
    string BabyLevel() => baby.transform.Find("Level").GetComponent<Image>().sprite.name;
    /// <summary>
    /// Faces are named "&lt;baby&gt;-&lt;failures&gt;": "1-2" means baby 1 has failed twice.
    /// </summary>
    string[] BabyFaces() => Enumerable.Range(0, 3).Select(i => BabyT(i).GetComponent<Image>().sprite.name).ToArray();

    // One step of a quick player: every shown bubble gets its item; returns how many were cleared.
    int PlayBabysitter()
    {
        int cleared = 0;
        // While a level's Success panel shows, nothing is given.
        if (!On(baby.transform, "Success"))
            foreach (var (b, item) in Bubbles())
            {
                string face = BabyFaces()[b / 2];
                Give(item, b / 2);
                // A bubble counts as cleared only if it closed and its baby's face did not change,
                // so a failure is never counted as a clear.
                if (!bubbles.GetChild(b).gameObject.activeSelf && BabyFaces()[b / 2] == face) cleared++;
            }
        // A tenth of a second per step, which lets unanswered bubbles time out.
        Host.Frame(0.1f);
        return cleared;
    }

    [Fact]
    public void BabysitterNeedsFifteenThenOneMoreEachLevelAndWinsTheFifth()
    {
        BabysitterScene();
        Host.Frame();
        Transform banner = baby.transform.Find("Level");
        // The banner starts left of the centre and slides in while Info is shown.
        Assert.True(banner.localPosition.x < 0);
        Assert.True(On(baby.transform, "Info"));
        Host.Run(0.6f);
        Assert.Equal(0, banner.localPosition.x);
        Host.Run(2.2f);
        // About 2.8 seconds in, the banner has moved off to x 1500 and Info is hidden.
        Assert.Equal(1500, banner.localPosition.x);
        Assert.False(On(baby.transform, "Info"));

        var perLevel = new List<int>();
        int count = 0;
        bool pausedAtClear = false;
        GameObject success = baby.transform.Find("Success").gameObject;
        while (!Over)
        {
            count += PlayBabysitter();
            // The count for a level is kept once its Success panel shows, then starts again from
            // zero.
            if (success.activeSelf && count > 0) { perLevel.Add(count); count = 0; }
            if (success.activeSelf && perLevel.Count == 1 && !pausedAtClear)
            {
                pausedAtClear = true;
                // Two Back presses pause and then resume the game; 1.3 seconds later there is
                // still no bubble.
                Back(); // paused and resumed at a level's clear: no bubble until the next level starts
                Back();
                Host.Run(1.3f);
                Assert.Empty(Bubbles());
            }
        }
        // Each level needs fifteen clears plus its zero-based index: level 4 needs 19.
        Assert.Equal(new[] { 15, 16, 17, 18, 19 }, perLevel);
        Assert.Equal("level4", BabyLevel());
        // A win pays the top tier, 3.
        AssertDone(true, 3, QuestType.Babysitter);
    }

    [Fact]
    public void BabysitterWrongItemCountsAgainstThatBabyAndTheRightOneClearsTheBubble()
    {
        BabysitterScene();
        Host.Frame();
        while (Bubbles().Length == 0) Host.Frame(0.1f);
        var (b, item) = Bubbles()[0];
        // (item + 1) % 6 is always a different item, because there are six items.
        Give((item + 1) % 6, b / 2);
        // The wrong item counts one failure against that baby, and its bubble stays.
        Assert.Equal(b / 2 + "-1", BabyFaces()[b / 2]);
        Assert.True(bubbles.GetChild(b).gameObject.activeSelf);
        Give(item, b / 2);
        Assert.False(bubbles.GetChild(b).gameObject.activeSelf);
        // The right item clears the bubble, but the failure already counted stays on the face.
        Assert.Equal(b / 2 + "-1", BabyFaces()[b / 2]);
    }

    /// <summary>
    /// The private bubbleChoice string of the board; the test reads it as the digits of the free
    /// bubbles.
    /// </summary>
    string Pool() => (string)typeof(BabysitterBoard).GetField("bubbleChoice", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(baby);

    // A wrong give frees no bubble; a first bubble's timed-out request no longer takes the give
    // meant for the second.
    [Fact]
    public void BabysitterWrongGiveFreesNoBubbleAndATimedOutRequestIsForgotten()
    {
        BabysitterScene();
        Host.Frame();
        // asked holds the item that each first bubble, left unanswered, asks for; stale holds it
        // once that bubble has timed out; fails counts the failures set on each baby.
        int[] asked = { -1, -1, -1, -1, -1, -1 }, stale = { -1, -1, -1, -1, -1, -1 }, fails = new int[3];
        bool wrongGiven = false;
        while (!Over) // first bubbles left to time out, twice a baby at most; the rest given their item
        {
            var now = Bubbles();
            for (int i = 0; i < 6; i += 2)
                if (asked[i] >= 0 && !now.Any(x => x.bubble == i)) (stale[i], asked[i], fails[i / 2]) = (asked[i], -1, fails[i / 2] + 1);
            foreach (var (b, item) in now)
            {
                // A baby's first bubble is left to time out while the baby has fewer than two
                // failures, and is given its item after that.
                if (b % 2 == 0 && asked[b] < 0 && fails[b / 2] < 2) (asked[b], stale[b]) = (item, -1); // left to time out
                else if (b % 2 == 0 && asked[b] < 0) Give(item, b / 2);
                else if (b % 2 == 1 && !wrongGiven && !now.Any(x => x.bubble == b - 1))
                {
                    Give((item + 1) % 6, b / 2);
                    // A wrong give leaves that bubble's digit out of the free pool.
                    Assert.DoesNotContain(b.ToString(), Pool());
                    (wrongGiven, fails[b / 2]) = (true, fails[b / 2] + 1);
                }
                else if (b % 2 == 1 && stale[b - 1] == item)
                {
                    string face = BabyFaces()[b / 2];
                    // The second bubble asks for the item its timed-out first bubble asked for:
                    // giving it clears this bubble with no failure, so the old request no longer
                    // takes the give.
                    Give(item, b / 2);
                    Assert.False(bubbles.GetChild(b).gameObject.activeSelf);
                    Assert.Equal(face, BabyFaces()[b / 2]);
                    return;
                }
                else if (b % 2 == 1 && asked[b - 1] != item) Give(item, b / 2);
            }
            Host.Frame(0.1f);
        }
        // Reached only if the game ends before that case comes up.
        Assert.Fail("no second bubble asked for a timed-out first bubble's item");
    }

    // Bubbles left to time out put the babies out one by one; the game is lost only when all three are.
    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 1)]
    [InlineData(2, 2)]
    public void BabysitterIsLostWhenAllBabiesAreOutWithTheTierOfItsLevel(int level, int tier)
    {
        BabysitterScene();
        Host.Frame();
        while (BabyLevel() != "level" + level) PlayBabysitter();
        while (!Over) Host.Frame(0.1f);
        // Every baby is out with three failures when the game is lost.
        Assert.Equal(new[] { "0-3", "1-3", "2-3" }, BabyFaces());
        // The tier follows the level reached: level 0 gives 0, 1 gives 1, 2 gives 2.
        AssertDone(false, tier, QuestType.Babysitter);
    }

    // J28 sandwich

    SandwichBoard sandwich;
    /// <summary>
    /// The stacking plate, the parent of the falling pieces, and the order cards.
    /// </summary>
    Transform play, ingredient, order;

    void SandwichScene()
    {
        SendDog(Parttime.Sandwich, "sandwich_scene");
        GameObject canvas = Canvas(out InputController input, out done);
        GameObject board = Child(canvas, "Sandwich");
        sandwich = board.AddComponent<SandwichBoard>();
        sandwich.input = input;
        sandwich.stuffs = new SpriteAtlas();
        order = Child(board, "Order").transform;
        Add<Image>(order.gameObject, "Paper");
        ingredient = Child(board, "Ingredient").transform;
        Add<Text>(board, "Time");
        Add<Text>(board, "TimeAttack");
        GameObject plate = Child(board, "Play");
        plate.transform.localPosition = new Vector2(0, -700);
        plate.AddComponent<DragRl>();
        play = plate.transform;
        // Bg is the base of the stack, with a wider collider than the pieces.
        Add<StackIng>(plate, "Bg").gameObject.AddComponent<BoxCollider2D>().size = new Vector2(300, 40);
        Add<Image>(board, "Level").gameObject.AddComponent<Movement>();
        Child(board, "Success");
        Child(board, "Pause");
        sandwich.endPos = Child(board, "End").transform;
        sandwich.endPos.localPosition = new Vector2(0, -1000);
        for (int i = 0; i < 10; i++)
        {
            GameObject prefab = new GameObject(i.ToString());
            prefab.AddComponent<Image>();
            prefab.AddComponent<StackIng>();
            prefab.AddComponent<BoxCollider2D>().size = new Vector2(280, 30);
            // Ten piece prefabs, one for each digit, are registered under the resource paths the
            // board loads; a piece's name starts with its digit.
            Resources.Register("prefab/parttime/sandwich/" + i, prefab);
        }
        // The Mng comes last, once the board's children and prefabs exist.
        Add<SandwichMng>(canvas, "Mng").sandwich = sandwich;
    }

    // The piece on top of the stack, the one tagged to catch.
    StackIng Top() => play.GetComponentsInChildren<StackIng>().FirstOrDefault(s => s.tag == "stack");

    // Slides the plate under the piece, and physics reports the piece meeting the top of the stack.
    void Catch(GameObject piece)
    {
        // The plate is slid under the piece, then the top of the stack is told the piece has hit
        // it.
        DragRl drag = play.GetComponent<DragRl>();
        drag.OnBeginDrag(new PointerEventData(play.gameObject));
        drag.OnDrag(new PointerEventData { position = piece.transform.position });
        Host.Frame(0.01f);
        drag.OnEndDrag(new PointerEventData());
        // Top finds the piece tagged "stack", so a Catch with no top would fail here; PlaySandwich
        // checks for a top first.
        Top().SendMessage("OnTriggerEnter2D", piece.GetComponent<BoxCollider2D>());
    }

    Text Clock() => sandwich.transform.Find("Time").GetComponent<Text>();
    /// <summary>
    /// For example, "Menu2-1" is level 2, order 1.
    /// </summary>
    string Card() => order.GetChild(order.childCount - 1).name; // "Menu<level>-<order>", the order picture

    // The recipe the order picture shows.
    string Recipe() => ((string[,])typeof(SandwichBoard).GetField("menu", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(sandwich))[Card()[4] - '0', Card()[6] - '0'];

    // A falling piece, the next the recipe needs (or, if wrong, one it does not).
    GameObject Falling(bool right) => ingredient.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(p => p.activeSelf
        && play.childCount - 1 < Recipe().Length && (p.name[0] == Recipe()[play.childCount - 1]) == right);

    /// <summary>
    /// Catches the next right piece when one is falling and the stack has a top, then lets 0.05
    /// seconds pass.
    /// </summary>
    void PlaySandwich()
    {
        GameObject piece = Falling(true);
        if (piece != null && Top() != null) Catch(piece);
        Host.Frame(0.05f);
    }

    [Fact]
    public void SandwichDropsEveryThirdOfASecondAndWinsTheFourthRecipe()
    {
        SandwichScene();
        Host.Frame();
        while (ingredient.childCount == 0) Host.Frame();
        Host.Run(1f);
        // One second after the first piece appears, four pieces are falling.
        Assert.Equal(4, ingredient.childCount);
        // Each piece falls in one of four lanes at these x positions.
        Assert.All(ingredient.Cast<Transform>(), p => Assert.Contains(p.localPosition.x, new float[] { -394, -142, 134, 403 }));

        var cards = new List<string>();
        while (!Over)
        {
            // Cards are kept by their "MenuN" prefix in the order first seen, so each level's
            // recipe is kept once.
            if (!cards.Contains(Card().Substring(0, 5))) cards.Add(Card().Substring(0, 5));
            PlaySandwich();
        }
        Assert.Equal(new[] { "Menu0", "Menu1", "Menu2", "Menu3" }, cards);
        // The finished stack is the recipe plus the Bg base.
        Assert.Equal(Recipe().Length + 1, play.childCount);
        AssertDone(true, 3, QuestType.Sandwich);
    }

    [Fact]
    public void SandwichWrongPieceThrowsTheStackAwayAndBackPausesTheClock()
    {
        SandwichScene();
        while (Falling(true) == null) Host.Frame(0.05f);
        Catch(Falling(true));
        // One right piece: the plate holds Bg and that piece.
        Assert.Equal(2, play.childCount);
        while (Falling(false) == null) Host.Frame(0.05f);
        Catch(Falling(false));
        Host.Frame();
        // A wrong piece takes every piece off, leaving only Bg, which is tagged as the top again.
        Assert.Equal(new[] { "Bg" }, play.Cast<Transform>().Select(t => t.name));
        Assert.Equal("stack", play.Find("Bg").tag);

        while (ingredient.childCount == 0) Host.Frame(0.05f);
        Back();
        Assert.True(On(sandwich.transform, "Pause"));
        string clock = Clock().text;
        Vector3 fall = ingredient.GetChild(ingredient.childCount - 1).localPosition;
        Host.Run(2f);
        // While paused, both the clock and the falling piece stay where they were.
        Assert.Equal(clock, Clock().text);
        Assert.Equal(fall, ingredient.GetChild(ingredient.childCount - 1).localPosition);
        Back();
        Host.Run(1.1f);
        // After Back resumes, the clock runs again.
        Assert.NotEqual(clock, Clock().text);

        while (!On(sandwich.transform, "Success")) PlaySandwich(); // a level cleared: paused and resumed, its clock stays stopped
        Back();
        Back();
        clock = Clock().text;
        Host.Run(1.2f);
        // After a level's clear, a pause and resume leave the clock stopped.
        Assert.Equal(clock, Clock().text);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 1)]
    [InlineData(3, 2)]
    public void SandwichIsLostWhenTheClockRunsOutWithTheTierOfItsLevel(int level, int tier)
    {
        SandwichScene();
        Host.Frame();
        while (!Card().StartsWith("Menu" + level)) PlaySandwich();
        while (!Over) Host.Frame(0.2f);
        Assert.Equal("00:00", Clock().text);
        // Level 0 pays tier 0, level 1 tier 1 and level 3 tier 2.
        AssertDone(false, tier, QuestType.Sandwich);
    }

    // J29 delivery

    DeliveryBoard delivery;
    Transform boxes;
    /// <summary>
    /// The three truck buttons, in truck order 1 to 3.
    /// </summary>
    Button[] truckBtns;

    void DeliveryScene()
    {
        SendDog(Parttime.Delivery, "delivery_scene");
        GameObject canvas = Canvas(out InputController input, out done);
        GameObject board = Child(canvas, "Delivery");
        delivery = board.AddComponent<DeliveryBoard>();
        delivery.input = input;
        delivery.stuffs = new SpriteAtlas();
        boxes = Child(board, "Box").transform;
        for (int i = 1; i <= 3; i++) Add<Image>(board, "Truck" + i).gameObject.AddComponent<Movement>();
        Add<Image>(board, "Level").gameObject.AddComponent<Movement>();
        Child(board, "Pause");
        Child(board, "Block");
        GameObject btns = Child(board, "Btns");
        truckBtns = Enumerable.Range(1, 3).Select(i => Add<Button>(btns, "Truck" + i)).ToArray();
        // One box prefab for each truck, Box1 to Box3, under the resource paths the board loads.
        for (int i = 1; i <= 3; i++) Resources.Register("prefab/parttime/delivery/Box" + i, new GameObject("Box" + i).AddComponent<Image>().gameObject);
        // The Mng comes last, once the board's children and prefabs exist.
        Add<DeliveryMng>(canvas, "Mng").delivery = delivery;
    }

    // The lowest box still waiting, whose picture (its prefab's name) tells its truck.
    Transform LowestBox() => boxes.Cast<Transform>().FirstOrDefault(b => b.gameObject.activeSelf);

    /// <summary>
    /// The level banner's sprite name is the bare level number.
    /// </summary>
    string DeliveryLevel() => delivery.transform.Find("Level").GetComponent<Image>().sprite.name;

    void PlayDelivery()
    {
        Transform box = LowestBox();
        // The box name's fourth character is its truck number: "Box2..." calls ClickTruck(2).
        // Nothing is clicked while the buttons are blocked.
        if (box != null && truckBtns.All(b => b.interactable)) delivery.ClickTruck(box.name[3] - '0');
        Host.Frame(0.05f);
    }

    [Fact]
    public void DeliveryLoadsTwoMoreBoxesEachLevelAndWinsTheEighth()
    {
        DeliveryScene();
        Host.Frame();
        var loaded = new List<int>();
        int seen = 0;
        while (!Over)
        {
            // New box children count as the next level's load, since children are only ever added
            // here.
            if (boxes.childCount > seen) { loaded.Add(boxes.childCount - seen); seen = boxes.childCount; }
            PlayDelivery();
            // When the first level's boxes are all gone and no truck clone exists yet, the truck
            // leaves after 1.3 seconds and a clone waits to the left of the centre.
            if (LowestBox() == null && loaded.Count == 1 && delivery.transform.Find("Truck1(Clone)") == null)
            {
                Host.Run(1.3f);
                Assert.False(On(delivery.transform, "Truck1"));
                Assert.True(delivery.transform.Find("Truck1(Clone)").localPosition.x < 0);
            }
        }
        // The first level loads 15 boxes and each next level two more, up to 29 at the eighth.
        Assert.Equal(new[] { 15, 17, 19, 21, 23, 25, 27, 29 }, loaded);
        AssertDone(true, 3, QuestType.Delivery);
    }

    [Fact]
    public void DeliveryWrongTruckBlocksTheButtonsForHalfASecond()
    {
        DeliveryScene();
        while (LowestBox() == null) Host.Frame(0.05f);
        Transform box = LowestBox();
        // A truck that is surely wrong: 2 for a Box1, else 1.
        delivery.ClickTruck(box.name[3] - '0' == 1 ? 2 : 1);
        Assert.True(On(delivery.transform, "Block"));
        Assert.DoesNotContain(truckBtns, b => b.interactable);
        // The wrong truck leaves the box where it was.
        Assert.Same(box, LowestBox());
        Host.Run(0.5f);
        Assert.All(truckBtns, b => Assert.True(b.interactable));
        delivery.ClickTruck(box.name[3] - '0');
        // After the half second, the right truck takes the box.
        Assert.NotSame(box, LowestBox());
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(2, 1)]
    [InlineData(5, 2)]
    public void DeliveryIsLostWhenABoxReachesTheFloorWithTheTierOfItsLevel(int level, int tier)
    {
        DeliveryScene();
        Host.Frame();
        while (DeliveryLevel() != level.ToString()) PlayDelivery();
        while (!Over) Host.Frame(0.05f);
        // The lowest box has stopped at the floor, y -1580.
        Assert.Equal(-1580, LowestBox().localPosition.y);
        // Level 0 pays tier 0, level 2 tier 1 and level 5 tier 2.
        AssertDone(false, tier, QuestType.Delivery);
    }

    [Fact]
    public void DeliveryPausedByBackThenLeftFreesTheFriendUnpaid()
    {
        DeliveryScene();
        while (LowestBox() == null) Host.Frame(0.05f);
        Back();
        Assert.True(On(delivery.transform, "Pause"));
        Vector3 at = LowestBox().localPosition;
        Host.Run(1f);
        // Paused, the box does not move.
        Assert.Equal(at, LowestBox().localPosition);
        delivery.ToParttime();
        Assert.Equal("parttime_scene", SceneManager.loaded.Last());
        Assert.Null(Singleton<ParttimeDataMng>.Instance.Value.DeliveryFrd);
        // Leaving through ToParttime frees Dog without pay: the berries stay at 200, against 215
        // for a finished job.
        Assert.Equal(200, Singleton<InventoryMng>.Instance.Value.Berry);
    }

    // J30 salon

    SalonBoard salon;
    Salon2Board salon2;

    void SalonScene()
    {
        SendDog(Parttime.Salon, "salon_scene");
        GameObject canvas = Canvas(out InputController input, out done);
        Add<Image>(canvas, "Hit");
        Child(canvas, "Title");
        // Hit, Title and Pause are looked up on the canvas, above either room.
        Child(canvas, "Pause");
        GameObject board = Child(canvas, "Salon");
        salon = board.AddComponent<SalonBoard>();
        salon.input = input;
        salon.stuffs = new SpriteAtlas();
        salon.friend = new SpriteAtlas();
        Add<Image>(Add<Image>(board, "Info").gameObject, "Todo");
        Add<Image>(board, "Me").gameObject.AddComponent<Movement>();
        Add<Image>(Add<Image>(board, "Cu").gameObject, "Line");
        Add<Image>(board, "Order");
        Add<Image>(board, "Mirror");
        foreach (string n in new[] { "Wind", "Dry1", "Dry2", "Dry3" }) Child(board, n);
        // Salon2 is the wash room the colour orders go to.
        GameObject board2 = Child(canvas, "Salon2");
        salon2 = board2.AddComponent<Salon2Board>();
        salon2.stuffs = new SpriteAtlas();
        salon2.friendCu = new SpriteAtlas();
        Add<Image>(board2, "Cu2");
        Add<Image>(board2, "Order2");
        GameObject info2 = Add<Image>(board2, "Info").gameObject;
        Add<Image>(info2, "Todo");
        Child(info2, "Panel").AddComponent<RectTransform>().gameObject.AddComponent<Image>();
        foreach (string n in new[] { "Shower", "Water", "Band", "Bubble", "Tower1", "Tower2" }) Child(board2, n);
        // Both rooms are given to the Mng.
        SalonMng mng = Add<SalonMng>(canvas, "Mng");
        (mng.salon, mng.salon2) = (salon, salon2);
    }

    /// <summary>
    /// The order picture of whichever room is shown, such as "SG" or "SD".
    /// </summary>
    string SalonOrder() => (salon.gameObject.activeSelf ? salon.transform.Find("Order") : salon2.transform.Find("Order2")).GetComponent<Image>().sprite.name;

    static void Press(Action click, int times, float gap)
    {
        // Each click is followed by the gap, so the clicks are spaced in time.
        for (int i = 0; i < times; i++) { click(); Host.Run(gap); }
    }

    // One customer: nine cuts, then the dryer, or the colours, the wash next door and the dryer.
    void ServeCustomer(Action beforeTowel = null)
    {
        string job = SalonOrder();
        // Nine cuts 0.05 seconds apart, then 1.1 seconds before the next step.
        Press(salon.CntCut, 9, 0.05f);
        Host.Run(1.1f);
        // "SD" needs only the dryer after the cut; every other order is coloured and washed first.
        if (job != "SD")
        {
            // The colour letter's place in the string plus one is a mask of red 1, blue 2 and
            // yellow 4. Example: "SG" gives index 5, so mask 6: blue and yellow.
            int mix = "RBPYOGA".IndexOf(job[1]) + 1; // red 1, blue 2, yellow 4
            if ((mix & 1) != 0) salon.ClickRed();
            if ((mix & 2) != 0) salon.ClickBlue();
            if ((mix & 4) != 0) salon.ClickYellow();
            // SendMessage runs the board's Salon2 method by name, which opens the wash room.
            salon.SendMessage("Salon2");
            // The band is clicked only when the wash room shows its order.
            if (On(salon2.transform, "Order2")) salon2.ClickBand();
            foreach (Action tool in new Action[] { salon2.CntWater, salon2.CntBubble, salon2.CntWater }) Press(tool, 3, 0.2f);
            // The hook runs after the wash and before the towel.
            beforeTowel?.Invoke();
            Press(salon2.ClickTower, 6, 0.1f);
            // Salon returns to the first room for the dryer.
            salon2.Salon();
        }
        Press(salon.CntDryer, 3, 0.25f);
        Host.Run(1.1f);
    }

    string Hit() => salon.hit.sprite?.name;

    [Fact]
    public void SalonServesFiveCustomersToAWinAndRotateObjSwings()
    {
        SalonScene();
        Host.Run(2.6f);
        // After 2.6 seconds the title is gone and play starts.
        Assert.False(On(salon.transform.parent, "Title"));
        for (int n = 0; n < 5; n++) ServeCustomer();
        Host.Run(2.1f);
        Assert.Equal(3, salon.failCnt);
        // Five served customers win the top tier.
        AssertDone(true, 3, QuestType.Salon);

        RotateObj rotate = new GameObject("Comb").AddComponent<RotateObj>();
        rotate.Rotate();
        // A first Rotate tilts the comb to a negative z; a second brings it back to 0, to five
        // decimals.
        Assert.True(rotate.transform.rotation.z < 0);
        rotate.Rotate();
        Assert.Equal(0, rotate.transform.rotation.z, 5);
    }

    [Fact]
    public void SalonToolsOutOfOrderFailTheStepInBothRooms()
    {
        SalonScene();
        Host.Run(2.6f);
        // With seed 7, the first order is "SG".
        Assert.Equal("SG", SalonOrder());
        salon.ClickBlue();
        // A colour before the cut shows "hit2".
        Assert.Equal("hit2", Hit());
        Press(salon.CntCut, 9, 0.05f);
        Host.Run(1.1f);
        salon.ClickBlue();
        salon.ClickYellow();
        salon.SendMessage("Salon2");
        Assert.True(salon2.gameObject.activeSelf);
        Transform todo = salon2.transform.Find("Info/Todo");
        if (On(salon2.transform, "Order2")) salon2.ClickBand();
        Press(salon2.CntWater, 2, 0.2f);
        // After two of the three waters, the wash room's to-do picture is "6".
        Assert.Equal("6", todo.GetComponent<Image>().sprite.name);
        salon2.ClickTower();
        // The towel before the bubble shows "hit1".
        Assert.Equal("hit1", Hit());
        salon2.CntBubble();
        Assert.Equal(0, salon.failCnt);
        // failCnt stays 0, yet the game is lost at tier 0.
        AssertDone(false, 0, QuestType.Salon);
    }

    [Fact]
    public void SalonDoorWaitsForTheTowelAndTheDryerForTheCut()
    {
        SalonScene();
        // Seeded again after SendDog, so the orders come in as the comment says.
        UnityEngine.Random.InitState(9); // orders SY, SP, SD
        Host.Run(2.6f);
        while (!Over && SalonOrder() != "SD") ServeCustomer(() =>
        {
            // Trying to leave the wash room before the towel leaves it shown.
            salon2.Salon();
            Assert.True(salon2.gameObject.activeSelf);
        });
        // On the "SD" order, the dryer before the cut shows "hit2".
        salon.CntDryer();
        Assert.Equal("hit2", Hit());
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(4, 2)]
    public void SalonIsLostOnTheThirdFailureWithTheTierOfCustomersServed(int served, int tier)
    {
        SalonScene();
        Host.Run(2.6f);
        for (int n = 0; n < served; n++) ServeCustomer();
        // The next customer is dried with no cut, which ends the game as a loss.
        Press(salon.CntDryer, 3, 0.25f);
        // One customer served pays tier 1, four pay tier 2.
        AssertDone(false, tier, QuestType.Salon);
    }
}
