/*
 * Drives one scripted conversation with a chosen friend. Read loads the friend's text asset into a
 * 5×5 bubbles table, and ShowBubbles steps through it using process as a stage counter. The
 * counter is advanced by screen clicks and by SelectOption0 and SelectOption1. Children 0 and 1
 * are the friends' bubbles, child 2 holds the question pair and child 3 the reply panel. TreeGame
 * makes the first ShowBubbles call once the table is served, and the last line awards happiness,
 * finishes a tree quest if one exists and calls TreeBoard.Done. While a talk is open, BerryRoutine
 * drops short-lived berries onto the panel.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TreeBubble : MonoBehaviour, IPointerClickHandler
{
    private const string treePath = "tree/";
    private const string berryPath = "prefab/tree/Berry";

    /// <summary>
    /// Row 0 holds the friend's opening bubbles and rows 1 and 2 the friend's and the player's
    /// question. Rows 3 and 4 hold the replies for option 0 and option 1. Each row has room for
    /// five bubbles.
    /// </summary>
    private string[,] bubbles = new string[5, 5];

    private TreeBoard board;

    private int pos;
    private Friend info;
    private int talk;

    /// <summary>
    /// Bubble counts for rows 0, 3 and 4, set by Read and compared with process in ShowBubbles.
    /// </summary>
    private int totalBubble;
    private int[] totalOption;

    /// <summary>
    /// Stage counter: below totalBubble it shows an opening bubble, and equal to totalBubble it
    /// waits for the option choice. Beyond that it indexes the reply row.
    /// </summary>
    private int process;
    private int bubbleIdx;

    private int option;

    /// <summary>
    /// canNext opens clicks after each wait. isClicked blocks further clicks once the final line is
    /// dismissed. isLast marks that the closing line is on screen.
    /// </summary>
    private bool canNext;
    private bool isClicked;
    private bool isLast;

    private Coroutine waitRoutine;
    private Coroutine berryRoutine;

    public void Init(int pos, Friend info, int talk)
    {
        board = transform.parent.GetComponent<TreeBoard>();

        gameObject.SetActive(true);

        this.pos = pos;
        this.info = info;
        this.talk = talk;

        process = 0;
        bubbleIdx = 0;
        canNext = false;
        isClicked = false;
        isLast = false;

        // Read must run before any ShowBubbles call, since the stage checks depend on the counts
        // it sets.
        Read();
        MakeBerry();
    }

    public void Read()
    {
        totalBubble = 0;
        totalOption = new int[2];

        TextAsset txtFile = Resources.Load<TextAsset>(treePath + info.Type.ToString());

        // Without a text asset for this friend type, the counts stay zero.
        if (txtFile == null)
        {
            return;
        }

        StringReader sr = new StringReader(txtFile.text);

        bubbles = new string[5, 5];

        int storyNum = info.Story;

        // Stories beyond 3 reuse a random one of stories 1 to 3. The marker is zero-based, so
        // story 1 looks for <story:0.
        if (storyNum > 3)
        {
            storyNum = UnityEngine.Random.Range(1, 4);
        }
        string storyMarker = "<story:" + (storyNum - 1);

        // Lines are skipped up to the story marker and then up to the talk marker, so the talk
        // block is the first one after its story header. If a marker is missing, the reader
        // reaches the end and every row stays empty.
        while (sr.Peek() != -1)
        {
            string line = sr.ReadLine();

            if (line.Contains(storyMarker))
            {
                break;
            }
        }

        string talkMarker = "<talk:" + talk;

        while (sr.Peek() != -1)
        {
            string line = sr.ReadLine();

            if (line.Contains(talkMarker))
            {
                break;
            }
        }

        // Each of the five rows is read up to its own end marker. A <bubble: line starts a new
        // bubble, text lines are joined with no separator, and <bubble:end> stores the bubble.
        // That test comes first because the end tag also contains <bubble:. For example, a row 0
        // with three bubble blocks fills bubbles[0, 0..2] and gives totalBubble = 3. A sixth
        // bubble in one row would index past the array.
        for (int i = 0; i < 5; ++i)
        {
            int idx = 0;

            string bubble = string.Empty;

            while (sr.Peek() != -1)
            {

                string line = sr.ReadLine();

                if (line.Contains("<talk:end>") || line.Contains("option:end") || line.Contains("answer:end"))
                {
                    break;
                }

                if (line.Contains("<bubble:end>"))
                {
                    bubbles[i, idx++] = bubble;
                    continue;
                }
                else if (line.Contains("<bubble:"))
                {
                    if (i == 0)
                    {
                        totalBubble++;
                    }
                    else if (i == 3)
                    {
                        totalOption[0]++;
                    }
                    else if (i == 4)
                    {
                        totalOption[1]++;
                    }

                    bubble = string.Empty;
                    continue;
                }
                else if (line.Contains("<option:") || line.Contains("<answer:"))
                {
                    // Section headers carry no text.
                    continue;
                }

                bubble += line;
            }
        }

        sr.Close();
    }

    public void ShowBubbles()
    {
        // Clicks stay closed until a wait below reopens them.
        canNext = false;

        // bubble 1~n
        if (process < totalBubble)
        {
            Transform trans = transform.GetChild(pos);
            trans.gameObject.SetActive(true);
            trans.GetComponentInChildren<Text>().text = bubbles[0, bubbleIdx++];

            ++process;

            waitRoutine = StartCoroutine(WaitSeconds(1, () =>
            {
                canNext = true;
            }));
        }
        // option 뜨기 전, 내 물음 출력
        else if (process == totalBubble)
        {
            // Nothing increments process here: the stage moves on only when an option handler
            // runs, and canNext stays false, so plain clicks are ignored.
            transform.GetChild(pos).gameObject.SetActive(false);

            Transform trans = transform.GetChild(2);
            trans.gameObject.SetActive(true);

            //bubbles[1, 0] 가 친구의 질문
            trans.GetChild(0).GetComponent<Text>().text = bubbles[1, 0];
            //bubbles[2, 0] 이 나의 질문
            trans.GetChild(1).GetComponent<Text>().text = bubbles[2, 0];
        }
        // option 뜨고, 옵션 1.내가 2.친구가 답변 1번 출력
        else if (process == totalBubble + 1)
        {
            // Example with totalBubble = 3 and two replies for option 0: SelectOption0 makes
            // process 4, this branch shows bubbles[3, 0] and sets process to 5. The next click
            // fails 5 < 5 and falls to the last branch, which shows bubbles[3, 5 - 3 - 1] =
            // bubbles[3, 1].
            transform.GetChild(2).gameObject.SetActive(false);

            Transform trans = transform.GetChild(3);
            trans.gameObject.SetActive(true);
            trans.GetComponentInChildren<Text>().text = bubbles[(option + 3), 0];

            ++process;

            waitRoutine = StartCoroutine(WaitSeconds(1, () =>
            {
                canNext = true;
            }));
        }
        // 옵션. 1.내가 2.친구가 advice 출력
        else if (process < totalBubble + totalOption[option])
        {
            // The reply index is process minus totalBubble minus one, because the question stage
            // takes one step.
            transform.GetChild(3).GetComponentInChildren<Text>().text = bubbles[(option + 3), process - totalBubble - 1];

            ++process;

            waitRoutine = StartCoroutine(WaitSeconds(1, () =>
            {
                canNext = true;
            }));
        }
        // 마지막 advice. 마무리
        else
        {
            transform.GetChild(3).GetComponentInChildren<Text>().text = bubbles[(option + 3), process - totalBubble - 1];

            // An index of -1 is treated as no tree quest to finish.
            var index = info.IsQuest(QuestType.Tree);

            if (index != -1)
            {
                info.QuestDone(index);
            }

            var happiness = transform.Find("Happy");
            var happyText = happiness.GetChild(pos).GetComponent<Text>();

            info.AddHappiness(5);
            happyText.text = "행복 +5";

            StartCoroutine(WaitSeconds(2, () => { happyText.text = ""; }));

            // Half a second later clicks reopen with isLast set, so the next click only hides the
            // reply panel. TreeBoard.Done returns the back key to closing the screen.
            waitRoutine = StartCoroutine(WaitSeconds(0.5f, () =>
            {
                canNext = true;
                isLast = true;

                board.Done();
            }));
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked || !canNext)
        {
            return;
        }

        // Clicks that land on a Button are left to that button.
        if (eventData.pointerCurrentRaycast.gameObject.GetComponent<Button>() != null)
        {
            return;
        }

        isClicked = true;

        if (isLast)
        {
            transform.GetChild(3).gameObject.SetActive(false);
            canNext = false;
        }
        else
        {
            // Stops the previous wait so only the timer started by the next ShowBubbles can reopen
            // clicks.
            if (waitRoutine != null)
            {
                StopCoroutine(waitRoutine);
            }

            ShowBubbles();

            isClicked = false;
        }
    }

    public void MakeBerry()
    {
        berryRoutine = StartCoroutine(BerryRoutine());
    }

    IEnumerator BerryRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);

            // Each berry is parented to this panel, so Close's sweep of children from index 5
            // onward removes any still alive. Int Range gives x in [-396, 395] and y in [180,
            // 834].
            var berryObj = Instantiate(Resources.Load<GameObject>(berryPath), transform);

            var x = Random.Range(-396, 396);
            var y = Random.Range(180, 835);

            berryObj.transform.localPosition = new Vector2(x, y);

            // Each berry lives five seconds, the same as the spawn interval.
            StartCoroutine(WaitSeconds(5, () => { Destroy(berryObj); }));
        }
    }

    public void SelectOption0()
    {
        // Moves process past the question stage, then shows the first reply of row 3.
        // SelectOption1 does the same for row 4.
        ++process;
        option = 0;

        ShowBubbles();
    }

    public void SelectOption1()
    {
        ++process;
        option = 1;

        ShowBubbles();
    }

    IEnumerator WaitSeconds(float sec, System.Action action)
    {
        yield return new WaitForSeconds(sec);
        action.Invoke();
    }

    public void Close()
    {
        // Resetting process and stopping the spawner lets the next Init start a fresh talk.
        process = 0;

        if (berryRoutine != null)
        {
            StopCoroutine(berryRoutine);
        }

        for (int i = 0; i < 4; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // Destroy takes effect after the frame, so childCount and the indices do not shift during
        // this loop.
        for (int i = 5; i < transform.childCount; ++i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
