/*
 * Runs the sandwich minigame over levels 0 to 3. Each level picks one of nine recipes and slides a
 * level banner in and out. It then drops random recipe ingredients from four lanes every 0.3 s
 * while a 30-second countdown runs. Caught pieces report their names to StackIng, which advances
 * through the recipe or discards the stack on a wrong piece. Finishing a recipe moves to the next
 * level after a pause, and finishing level 3 wins. Running out of time ends the game through
 * FailGame. Pause and Play stop and restart the drop and timer coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

public class SandwichBoard : MonoBehaviour
{
    public SpriteAtlas stuffs;
    public InputController input;
    /// <summary>
    /// Resources path prefix; the ingredient digit is appended to it to load that prefab.
    /// </summary>
    readonly string ingredientPath = "prefab/parttime/sandwich/";

    /// <summary>
    /// Index of the last level; clearing it wins the game instead of advancing.
    /// </summary>
    readonly int maxLevel = 3;
    /// <summary>
    /// Seconds given to each level by CountDown.
    /// </summary>
    readonly int timeout = 30;

    public Transform endPos;

    private Transform orderG;
    private Transform ingredient;
    private Text time;
    private Text timeAttack;
    private Transform play;
    private GameObject levelG;
    private GameObject success;
    private GameObject gameDone;
    private GameObject pause;

    private int[] dropPos;
    /// <summary>
    /// Recipes indexed [level, order]. Each char is an ingredient digit in stacking order from the
    /// base; lengths are 5 to 8 for levels 0 to 3.
    /// </summary>
    private string[,] menu;
    private int level;
    private int order;
    private int stackN; // 0 ~ menu[level, order].Length - 1
    /// <summary>
    /// Name of the last piece counted, so the same piece cannot count twice in a row.
    /// </summary>
    private string prevIng;
    /// <summary>
    /// Seconds left, kept so Play can resume CountDown where Pause stopped it.
    /// </summary>
    private int timeLeft;

    private bool isPause;
    private bool levelClear;
    private bool isNew;

    private Coroutine dropThings;
    private Coroutine countDown;

    public void Init()
    {
        input.action = () =>
        {
            Pause();
        };

        orderG = transform.Find("Order");
        ingredient = transform.Find("Ingredient");
        time = transform.Find("Time").GetComponent<Text>();
        timeAttack = transform.Find("TimeAttack").GetComponent<Text>();
        play = transform.Find("Play");
        levelG = transform.Find("Level").gameObject;
        success = transform.Find("Success").gameObject;
        pause = transform.Find("Pause").gameObject;
        gameDone = GameObject.Find("GameDone");

        success.SetActive(false);
        pause.SetActive(false);
        gameDone.SetActive(false);
        
        // Only Init resets the level, so StartGame after a cleared level keeps the raised level.
        level = 0;

        SetDropPos();
        SetMenu();
        StartGame();
    }
    public void StartGame()
    {
        InitValue();

        GetOrder();

        // Slides the banner in to x 0, waits 1.5 s in SandwichStart, then slides it out to 1500
        // before drops and the timer begin.
        levelG.GetComponent<Movement>().MoveStart(levelG.transform.localPosition, new Vector2(0, levelG.transform.localPosition.y), 
            () =>
            {
                StartCoroutine(SandwichStart());
            }, 2f);
    }
    private IEnumerator SandwichStart()
    {
        yield return new WaitForSeconds(1.5f);
        levelG.GetComponent<Movement>().MoveStart(levelG.transform.localPosition, new Vector2(1500, levelG.transform.localPosition.y), () =>
        {
            dropThings = StartCoroutine(DropThings());
            countDown = StartCoroutine(CountDown());

            // Tagging the base lets its StackIng trigger catch the first piece.
            play.Find("Bg").tag = "stack";
        }, 2f);
    }

    public void InitValue()
    {
        if (dropThings != null) StopCoroutine(dropThings);
        if (countDown != null) StopCoroutine(countDown);

        stackN = 0;
        prevIng = null;
        timeAttack.text = "";
        timeLeft = timeout;
        levelClear = false;
        isNew = true;
        levelG.GetComponent<Image>().sprite = stuffs.GetSprite("level" + level.ToString());
        levelG.transform.localPosition = new Vector2(-1500, levelG.transform.localPosition.y);
        // Removes the previous order picture; child 0 of Order stays.
        if (orderG.childCount > 1) Destroy(orderG.GetChild(1).gameObject);
    }

    public void StackIng(string ing)
    {
        if (ing == prevIng) return;
        prevIng = ing;

        // ing is a piece's name, its digit plus a drop counter, so its first char is the
        // ingredient. For example, for '02167' with stackN 2, a piece named '17' matches.
        if (menu[level, order][stackN] == ing[0])
        {
            if (++stackN == menu[level, order].Length)
            {
                // Completing the recipe clears levels 0 to 2; at level 3 it wins.
                if (level != maxLevel) SuccessLevel();
                else SuccessGame();
            }
            return;
        }

        // A wrong piece discards the whole stack and re-arms the base to catch a fresh first
        // piece.
        stackN = 0;
        DestroyIng();
        play.Find("Bg").tag = "stack";
    }

    public void DestroyIng()
    {
        // GetComponentsInChildren includes play itself, found by the name Play; the name check
        // keeps it and the base.
        Transform[] children = play.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.name != "Bg" && child.name != "Play") Destroy(child.gameObject);
        }
    }

    public void SuccessLevel()
    {
        if (countDown != null) StopCoroutine(countDown);
        if (dropThings != null) StopCoroutine(dropThings);

        timeAttack.text = "";
        ++level;
        levelClear = true;
        StartCoroutine(GameInterval());
    }
    public void SuccessGame()
    {
        if (countDown != null) StopCoroutine(countDown);
        if (dropThings != null) StopCoroutine(dropThings);

        timeAttack.text = "";
        // Untagging the top piece stops anything else from stacking.
        play.GetChild(play.childCount - 1).tag = "Untagged";
        levelClear = true;
        StartCoroutine(GameSuccess());
    }
    public void FailGame()
    {
        gameObject.SetActive(false);
        int itemCnt = 0;
        // Items by level reached: none at 0, one at 1, two at 2 or 3.
        switch (level)
        {
            case 0:
                itemCnt = 0;
                break;
            case 1:
                itemCnt = 1;
                break;
            case 2:
            case 3:
                itemCnt = 2;
                break;
        }
        gameDone.GetComponent<GameDone>().Load(Parttime.Sandwich, false, itemCnt);
    }

    public void GetOrder()
    {
        // One of the nine recipes for this level; the picture is the sprite named level then
        // order, for example '27'.
        order = UnityEngine.Random.Range(0, 9);

        GameObject img = new GameObject();
        RectTransform rt = img.AddComponent<RectTransform>();
        {
            rt.SetParent(orderG, false);
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(340f, 410f);
            rt.localScale = new Vector3(1f, 1f, 0);
            rt.localPosition = new Vector2(0, 0);
            img.AddComponent<Image>().sprite = stuffs.GetSprite(level.ToString() + order.ToString());
            img.name = "Menu" + level + "-" + order;
        }
    }

    public void Pause()
    {
        isPause = true;
        pause.SetActive(true);
        // Stopping both coroutines freezes drops and the timer, while timeLeft keeps the remaining
        // seconds.
        if (countDown != null) StopCoroutine(countDown);
        if (dropThings != null) StopCoroutine(dropThings);
        if (!levelClear)
        {
            Movement[] children = ingredient.GetComponentsInChildren<Movement>();
            foreach (var move in children)
            {
                move.Pause();
            }
        }
        input.action = () =>
        {
            Play();
        };
    }
    public void Play()
    {
        isPause = false;
        pause.SetActive(false);
        // isNew stays true until the first drop starts, so resuming during the intro doesn't start
        // the game early, and a finished level (levelClear) stays stopped.
        if (!isNew && !levelClear) countDown = StartCoroutine(CountDown());
        if (!isNew && !levelClear) dropThings = StartCoroutine(DropThings());
        {
            Movement[] children = ingredient.GetComponentsInChildren<Movement>();
            foreach (var move in children)
            {
                if(move != null) move.Play();
            }
        }
        input.action = () =>
        {
            Pause();
        };
    }

    private IEnumerator DropThings()
    {
        isNew = false;
        if (!isPause)
        {
            int dropIdx = 0;
            while (true)
            {
                // The bound 5 + level equals the recipe length at every level, so each drop is an
                // ingredient of the current recipe; repeated digits come up more often.
                int idx = UnityEngine.Random.Range(0, 5 + level);
                idx = menu[level, order][idx] - '0';
                
                // Picks one of the four lanes in dropPos.
                int i = UnityEngine.Random.Range(0, 4);

                GameObject go = (GameObject)Instantiate(Resources.Load(ingredientPath + idx), transform);
                go.AddComponent<Movement>();

                go.transform.SetParent(ingredient, false);
                go.transform.localPosition = new Vector2(dropPos[i], go.transform.localPosition.y);
                // Names are the digit followed by a running counter, so consecutive pieces have
                // distinct names.
                go.name = idx.ToString() + dropIdx++;
                // Aligns the end point under the piece so it falls straight down; a piece that
                // reaches it uncaught is hidden.
                endPos.position = new Vector2(go.transform.position.x, endPos.position.y);
                go.GetComponent<Movement>().MoveStart(go.transform.localPosition, endPos.localPosition, () =>
                {
                    go.SetActive(false);
                }, 0.4f);
                yield return new WaitForSeconds(0.3f);
            }
        }
    }
    private IEnumerator CountDown()
    {
        if (!isPause)
        {
            // Counts down to 0 inclusive, saving each value first, so a resume repeats the current
            // second. Starting from 30, this takes 31 ticks before FailGame.
            for (int cnt = timeLeft; cnt >= 0; cnt--)
            {
                timeLeft = cnt;
                // The large warning number shows only in the last five seconds.
                if (cnt <= 5) timeAttack.text = cnt.ToString();
                // Zero-pads to two digits; for example, 7 shows as '00:07'.
                time.text = "00:" + (cnt < 10 ? "0" : "") + cnt.ToString();
                yield return new WaitForSeconds(1);
            }
            timeAttack.text = "";
            FailGame();
        }
    }
    private IEnumerator GameInterval()
    {
        success.SetActive(true);
        // Untags the top piece so nothing more stacks during the 2.5 s success display.
        play.GetChild(play.childCount - 1).tag = "Untagged";
        yield return new WaitForSeconds(2.5f);

        success.SetActive(false);
        DestroyIng();
        StartGame();
    }
    private IEnumerator GameSuccess()
    {
        success.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        gameObject.SetActive(false);
        gameDone.GetComponent<GameDone>().Load(Parttime.Sandwich, true, 3);
    }
    public void ToParttime()
    {
        ParttimeDataMng.Instance.Value.ChangeSandwichFrd(null);
        SceneManager.LoadScene("parttime_scene");
    }
    public void SetMenu()
    {
        menu = new string[4, 9];
        menu[0, 0] = "02167";
        menu[0, 1] = "02168";
        menu[0, 2] = "02169";
        menu[0, 3] = "01567";
        menu[0, 4] = "01568";
        menu[0, 5] = "01569";
        menu[0, 6] = "01467";
        menu[0, 7] = "01468";
        menu[0, 8] = "01469";

        menu[1, 0] = "012567";
        menu[1, 1] = "012568";
        menu[1, 2] = "012569";
        menu[1, 3] = "012467";
        menu[1, 4] = "012468";
        menu[1, 5] = "012469";
        menu[1, 6] = "012367";
        menu[1, 7] = "012368";
        menu[1, 8] = "012369";

        menu[2, 0] = "0123567";
        menu[2, 1] = "0123568";
        menu[2, 2] = "0123569";
        menu[2, 3] = "0123467";
        menu[2, 4] = "0123468";
        menu[2, 5] = "0123469";
        menu[2, 6] = "0124567";
        menu[2, 7] = "0124568";
        menu[2, 8] = "0124569";

        menu[3, 0] = "01234567";
        menu[3, 1] = "01234568";
        menu[3, 2] = "01234569";
        menu[3, 3] = "01235367";
        menu[3, 4] = "01235368";
        menu[3, 5] = "01235369";
        menu[3, 6] = "01234367";
        menu[3, 7] = "01234368";
        menu[3, 8] = "01234369";
    }
    public void SetDropPos()
    {
        // X positions of the four drop lanes, chosen by Random.Range(0, 4).
        dropPos = new int[] { -394, -142, 134, 403 };
    }
}
