/*
 * Runs a sorting minigame where stacked boxes fall toward y = -1580 and the player must tap the
 * truck whose number matches the lowest box before it lands. Init caches scene children and calls
 * StartGame, which slides the level banner in and out, then shows the trucks and spawns the
 * level's boxes. ClickTruck consumes boxes from the front of the queue. When the running clear
 * count reaches needClear, SuccessLevel drives the trucks away and starts the next level, or
 * reports success after the last one. A box reaching the floor ends the game through FailGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

public class DeliveryBoard : MonoBehaviour
{
    private readonly string boxPath = "prefab/parttime/delivery/Box";
    /// <summary>
    /// Holds the required truck of each spawned box in spawn order, so the front entry matches the
    /// box child at index clearCnt.
    /// </summary>
    Queue<int> boxes = new Queue<int>();

    /// <summary>
    /// Box count at level 0, and each level adds two; for example, level 3 spawns 15 + 3*2 = 21
    /// boxes.
    /// </summary>
    readonly int clear = 15;
    readonly int maxlevel = 7;
    public InputController input;
    public SpriteAtlas stuffs;
    Transform box;
    GameObject levelG, truck1, truck2, truck3, gameDone, pause, block;
    Transform btns;
    /// <summary>
    /// clearCnt and needClear both accumulate across levels. Cleared boxes are only hidden and
    /// never destroyed, so clearCnt stays the child index of the current front box.
    /// </summary>
    int clearCnt;
    bool isPause;
    int needClear, level;
    Vector2 endPos;
    public void Update()
    {
        if (isPause)
            return;
        // Equal counts mean no box is falling, either before the first load or right after a
        // clear. This also keeps GetChild from reading past the last child.
        if (clearCnt == needClear)
            return;
        if (box.GetChild(clearCnt).localPosition.y <= -1580)
            FailGame();
    }

    public void InitValue()
    {
        boxes = new Queue<int>();
        levelG.GetComponent<Image>().sprite = stuffs.GetSprite(level.ToString());
        levelG.transform.localPosition = new Vector2(-1000, levelG.transform.localPosition.y);
    }
    public void Init()
    {
        // Pause swaps this action to Play and Play swaps it back, so the same input alternates
        // between the two.
        input.action = () => { Pause(); };
        box = transform.Find("Box");
        truck1 = transform.Find("Truck1").gameObject; truck2 = transform.Find("Truck2").gameObject; truck3 = transform.Find("Truck3").gameObject;
        levelG = transform.Find("Level").gameObject; gameDone = transform.parent.Find("GameDone").gameObject; pause = transform.Find("Pause").gameObject;
        block = transform.Find("Block").gameObject;
        btns = transform.Find("Btns");
        level = 0; isPause = false;
        gameDone.SetActive(false); pause.SetActive(false);
        block.SetActive(false);

        StartGame();
    }
    public void StartGame()
    {
        // SuccessLevel at maxlevel increments level to 8, so no new round starts and GameSuccess
        // handles the ending.
        if (level > maxlevel) return;

        InitValue();
        levelG.GetComponent<Movement>().MoveStart(levelG.transform.localPosition, new Vector2(0, levelG.transform.localPosition.y), () =>
        {
            StartCoroutine(DeliveryStart());
        }, 2);
    }
    public void Pause()
    {
        isPause = true;
        pause.SetActive(true);
        foreach (var move in box.GetComponentsInChildren<Movement>())
            move.Pause();

        input.action = () => { Play(); };
    }
    public void Play()
    {
        isPause = false;
        pause.SetActive(false);
        foreach (var move in box.GetComponentsInChildren<Movement>())
            move.Play();

        input.action = () => { Pause(); };
    }

    IEnumerator DeliveryStart()
    {
        // The banner holds for 1.5 s, then exits to x = 1540. Trucks, buttons and boxes appear
        // only once it has left.
        yield return new WaitForSeconds(1.5f);

        levelG.GetComponent<Movement>().MoveStart(levelG.transform.localPosition, new Vector2(1540, levelG.transform.localPosition.y), () =>
        {
            truck1.SetActive(true);
            truck2.SetActive(true);
            truck3.SetActive(true);
            foreach (var btn in this.btns.GetComponentsInChildren<Button>())
                btn.interactable = true;
            LoadBoxes();
        }, 1.5f);
    }
    void LoadBoxes()
    {
        for (int i = 0; i < clear + level * 2; i++)
        {
            // The int overload excludes the upper bound, giving 1, 2 or 3. That value picks both
            // the prefab variant and the truck to tap.
            var truckKind = UnityEngine.Random.Range(1, 4);
            boxes.Enqueue(truckKind);
            var box = Instantiate(Resources.Load<GameObject>(boxPath + truckKind), transform);
            box.AddComponent<Movement>();
            box.transform.SetParent(this.box, false);
            box.transform.localPosition = new Vector2(0, i * 180);
            endPos = new Vector2(box.transform.localPosition.x, -1580);
            // The final argument is 1580*(0.1 + 0.05*(level+1)) divided by the fall distance. At
            // level 0, box 0 gets 1580*0.15/1580 = 0.15 and box 1 gets 237/1760 ≈ 0.135, and the
            // numerator grows with level.
            box.GetComponent<Movement>().MoveStart(box.transform.localPosition, endPos, null, 1580 * (0.1f + 0.05f * (level + 1)) / (box.transform.localPosition.y - endPos.y));
            if (isPause)
                box.GetComponent<Movement>().Pause();
        }
        // This is added rather than assigned because clearCnt keeps counting from earlier levels.
        needClear += clear + level * 2;
    }
    public void SuccessLevel()
    {
        // TruckGone ends by calling StartGame, and the increment below runs first, so that call
        // sees the new level.
        StartCoroutine(TruckGone());
        // At the last level both paths run: TruckGone's StartGame returns at level 8, and
        // GameSuccess shows the result 3 s later.
        if (level == maxlevel)
            SuccessGame();
        level++;
    }

    public void SuccessGame()
    {
        StartCoroutine(GameSuccess());
    }
    public void FailGame()
    {
        this.gameObject.SetActive(false);
        // Sets the reward tier by the level reached: levels 0-1 give 0, 2-4 give 1 and 5-7 give 2.
        int rewardLevel = 0;
        switch (level)
        {
            case 0: case 1: rewardLevel = 0; break;
            case 2: case 3: case 4: rewardLevel = 1; break;
            case 5: case 6: case 7: rewardLevel = 2; break;
        }
        gameDone.GetComponent<GameDone>().Load(Parttime.Delivery, false, rewardLevel);
    }
    public void ClickTruck(int truck)
    {
        if (boxes.Count == 0)
            return;
        if (boxes.Peek() != truck)
        {
            // A wrong truck only costs a 0.5 s lockout of all buttons.
            StartCoroutine(BlockRoutine());
            return;
        }

        // The box is hidden rather than destroyed so that child indices keep matching clearCnt.
        box.GetChild(clearCnt).gameObject.SetActive(false);
        boxes.Dequeue();
        clearCnt++;

        if (clearCnt == needClear)
            SuccessLevel();
    }

    IEnumerator BlockRoutine()
    {
        foreach (var btn in this.btns.GetComponentsInChildren<Button>())
            btn.interactable = false;
        block.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        block.SetActive(false);
        foreach (var btn in this.btns.GetComponentsInChildren<Button>())
            btn.interactable = true;
    }
    IEnumerator GameSuccess()
    {
        yield return new WaitForSeconds(3);
        this.gameObject.SetActive(false);
        gameDone.GetComponent<GameDone>().Load(Parttime.Delivery, true, 3);
    }
    IEnumerator TruckGone()
    {
        foreach (var btn in this.btns.GetComponentsInChildren<Button>())
            btn.interactable = false;
        // Four 0.3 s steps alternate the "s" sprites with the plain ones, ending on the plain
        // sprites.
        for (int i = 0; i < 4; i++)
        {
            if (i % 2 == 0)
            {
                truck1.GetComponent<Image>().sprite = stuffs.GetSprite("truck1s");
                truck2.GetComponent<Image>().sprite = stuffs.GetSprite("truck2s");
                truck3.GetComponent<Image>().sprite = stuffs.GetSprite("truck3s");
            }
            else
            {
                truck1.GetComponent<Image>().sprite = stuffs.GetSprite("truck1");
                truck2.GetComponent<Image>().sprite = stuffs.GetSprite("truck2");
                truck3.GetComponent<Image>().sprite = stuffs.GetSprite("truck3");
            }

            yield return new WaitForSeconds(0.3f);
        }
        var truck2d = Instantiate(truck2, transform);
        var truck1d = Instantiate(truck1, transform);
        var truck3d = Instantiate(truck3, transform);
        truck1.SetActive(false);
        truck2.SetActive(false);
        truck3.SetActive(false);
        truck1d.GetComponent<Image>().sprite = stuffs.GetSprite("truck1d");
        truck2d.GetComponent<Image>().sprite = stuffs.GetSprite("truck2d");
        truck3d.GetComponent<Image>().sprite = stuffs.GetSprite("truck3d");

        truck1d.GetComponent<Movement>().MoveStart(truck1.transform.localPosition, new Vector2(-820, truck1.transform.localPosition.y), null, 1);
        truck2d.GetComponent<Movement>().MoveStart(truck2.transform.localPosition, new Vector2(-820, truck2.transform.localPosition.y), null, 1);
        // Only the third copy's arrival triggers cleanup and the next round, and all three copies
        // use the same duration argument.
        truck3d.GetComponent<Movement>().MoveStart(truck3.transform.localPosition, new Vector2(-820, truck3.transform.localPosition.y), () =>
        {
            truck1d.gameObject.SetActive(false);
            truck2d.gameObject.SetActive(false);
            truck3d.gameObject.SetActive(false);
            StartGame();
        }, 1);
    }
    public void ToParttime()
    {
        Singleton<ParttimeDataMng>.Instance.Value.ChangeDeliveryFrd(null);
        SceneManager.LoadScene("parttime_scene");
    }
}
