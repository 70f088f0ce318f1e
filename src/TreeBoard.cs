/*
 * Runs the tree screen that TreeFriendSelect hands two friends to. SetFriend slides their
 * portraits in and then shows their names, and ChooseFriend starts a TreeBubble talk with the one
 * picked. While TreeGame is not ready, CheckTable keeps showing lines from the give array. The
 * shared InputController's back option and action are rewritten at each stage: back closes the
 * screen through treeMng before and after a session, and switches between Pause and Play during
 * one. Close returns the panels, the portraits, TreeBubble and TreeGame to their starting state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TreeBoard : MonoBehaviour
{
    /// <summary>
    /// Lines a friend says while the table is empty. GiveMe picks one with Random.Range(0, 5), so
    /// the array needs at least five entries.
    /// </summary>
    private readonly string[] give = { "먹으면서 얘기하면 좋을 것 같아!",
        "카페에 가서 디저트 먹는 게 너무 좋아!",
        "이 시간만 되면 배고파지더라.",
        "커피도 좋고 달달한 것도 좋아!",
        "배고파서 아무 생각도 안 나..." };

    public TreeMng treeMng;
    public InputController input;

    private TreeGame treeGame;
    private Button btnBasket;
    private TreeBubble treeBubble;
    private Transform friends;
    private MyBerry myBerry;
    private GameObject chooseFriend;

    private GameObject pause;
    private GameObject pauseBtn;

    private Friend f1;
    private Friend f2;

    /// <summary>
    /// Stays false until the first three-second wait in CheckTable ends. So the first line comes
    /// three seconds after a friend is chosen, and later lines come every seven seconds.
    /// </summary>
    private bool giveMe = false;

    public void Init()
    {
        input.back = BackOption.MapWithAction;
        input.action = () => { treeMng.Close(); };

        treeBubble = transform.Find("Bubble").GetComponent<TreeBubble>();

        btnBasket = transform.Find("BtnBasket").GetComponent<Button>();
        treeGame = transform.Find("RythmGame").GetComponent<TreeGame>();
        friends = transform.Find("Friends");
        myBerry = transform.Find("MyBerry").GetComponent<MyBerry>();
        chooseFriend = transform.Find("ChooseFriend").gameObject;
        pause = transform.Find("Pause").gameObject;
        pauseBtn = transform.Find("BtnPause").gameObject;

        // The chooser and pause controls stay hidden until SetFriend and its slide have run.
        chooseFriend.SetActive(false);
        pause.SetActive(false);
        pauseBtn.SetActive(false);

        myBerry.ShowBerry();
    }

    public void SetFriend(Friend f1, Friend f2)
    {
        // During a session, back only runs the action, which pauses instead of closing the screen.
        input.back = BackOption.OnlyAction;
        input.action = () => { Pause(); };
        pauseBtn.SetActive(true);

        this.f1 = f1;
        this.f2 = f2;

        btnBasket.interactable = false;

        friends.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(f1.Type));

        friends.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(f2.Type));

        f1.AddFriendship(0.5f);
        f2.AddFriendship(0.5f);

        // Two chained moves run here: first 0.5 s to x = 0 at the current height, then 0.7 s to
        // (0, 10). The name buttons appear only when the second move ends.
        friends.GetComponent<Movement>().MoveStart(friends.localPosition, new Vector2(0, friends.localPosition.y), () =>
        {
            friends.GetComponent<Movement>().MoveStart(friends.localPosition, new Vector2Int(0, 10), () => { SetFriendName(f1.Name, f2.Name); }, 0.7f);
        }, 0.5f);
    }

    private void SetFriendName(string name1, string name2)
    {
        chooseFriend.SetActive(true);

        chooseFriend.transform.GetChild(0).GetComponent<Text>().text = name1;
        chooseFriend.transform.GetChild(1).GetComponent<Text>().text = name2;
    }

    // f 가 0 이면 f1, 1이면 f2 와 대화
    public void ChooseFriend(int f)
    {
        chooseFriend.SetActive(false);
        btnBasket.interactable = true;

        treeGame.SetFriend(f);

        // Random.Range with ints excludes the upper bound, so talk is 0, 1 or 2. It selects the
        // <talk:n> block that TreeBubble.Read looks for.
        int talk = Random.Range(0, 3);

        CheckTable();

        if (f == 0)
        {
            // The first argument is the TreeBubble child slot the friend's lines appear in,
            // matching the portrait order set in SetFriend.
            treeBubble.Init(0, f1, talk);
        }
        else
        {
            treeBubble.Init(1, f2, talk);
        }
    }

    private void CheckTable()
    {
        // Polls until TreeGame.IsReady turns true, which AddMenu sets once any menu slot is
        // filled. Each pass schedules the next one through WaitSeconds.
        if (!treeGame.IsReady)
        {
            if (giveMe)
            {
                GiveMe();

                StartCoroutine(WaitSeconds(7, () =>
                {
                    giveMe = true;
                    CheckTable();
                }));
            }
            else
            {
                StartCoroutine(WaitSeconds(3, () =>
                {
                    giveMe = true;
                    CheckTable();
                }));
            }
        }
    }

    private void GiveMe()
    {
        int pickFrd = Random.Range(0, 2);
        int line = Random.Range(0, 5);

        // The friend bubbles are TreeBubble children 0 and 1, the same slots the conversation
        // uses. The text is cleared again after three seconds.
        treeBubble.transform.GetChild(pickFrd).GetComponentInChildren<Text>(true).text = give[line];
        treeBubble.transform.GetChild(pickFrd).gameObject.SetActive(true);

        StartCoroutine(WaitSeconds(3, () =>
        {
            treeBubble.transform.GetChild(pickFrd).gameObject.SetActive(false);
            treeBubble.transform.GetChild(pickFrd).GetComponentInChildren<Text>(true).text = "";
        }));
    }

    public void Pause()
    {
        pauseBtn.SetActive(false);
        pause.SetActive(true);
        
        // Swapping the action makes the back key alternate between Pause and Play.
        input.action = () => { Play(); };
    }

    public void Play()
    {
        pauseBtn.SetActive(true);
        pause.SetActive(false);

        input.action = () => { Pause(); };
    }

    public void Done()
    {
        // TreeBubble calls this after the final line, so back closes the screen again and the
        // pause button goes away.
        input.back = BackOption.MapWithAction;
        input.action = () => { treeMng.Close(); };
        pauseBtn.SetActive(false);
    }

    IEnumerator WaitSeconds(float seconds, System.Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public void Close()
    {
        input.back = BackOption.MapWithAction;
        input.action = () => { treeMng.Close(); };

        pause.SetActive(false);
        pauseBtn.SetActive(false);
        chooseFriend.SetActive(false);

        // Stops any running slide before the portraits are put back at their start position.
        friends.GetComponent<Movement>().MoveDone();
        friends.localPosition = new Vector2(1005, 408);

        treeBubble.Close();
        treeGame.Close();
    }
}
