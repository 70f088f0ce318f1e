/*
 * Runs the rope-pulling search game. Each button press lowers the rope 50 units, while CountDown
 * raises it 50 units every second up to y = 300. Reaching -800 ends the game and picks the next
 * search cost. About 1.4 s later, the rope is reset and the friend is handed to either the
 * first-meeting or the already-owned conversation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;

public class FindGame : MonoBehaviour
{
    readonly float difficulty = 1; //difficulty*높이, *속도로 생각
    readonly int move = 50;
    public SpriteAtlas ropefriends;
    public GetCharConver conver;
    public GetCharExist exist;
    Transform rope;
    Coroutine countRoutine;
    FriendType? charac;
    bool isTutorial;
    Transform tuto;
    public void StartFind(FriendType? charac = null)
    {
        isTutorial = Singleton<SettingMng>.Instance.Value.IsTutorial;
        if (isTutorial)
        {
            tuto = transform.parent.Find("Tutorial");
            tuto.GetChild(1).gameObject.SetActive(false);
            tuto.GetChild(2).gameObject.SetActive(false);
            tuto.GetChild(3).gameObject.SetActive(false);
            tuto.GetChild(7).gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
        // Without a given friend, a random one is drawn, and its type name selects the rope
        // sprite.
        if (charac == null)
            charac = Singleton<FriendMng>.Instance.RandomPick().Type;
        this.charac = charac;
        rope = transform.Find("Rope");
        rope.GetComponent<Image>().sprite = ropefriends.GetSprite(charac.ToString());
        GameSet();
    }
    public void GameSet()
    {
        // Stops any earlier countdown so that two cannot run at once, then starts the search timer
        // in TimeMng.
        if (countRoutine != null)
            StopCoroutine(countRoutine);
        Singleton<TimeMng>.Instance.Value.StartFindTime();
        Load();
    }
    public void Load()
    {
        countRoutine = StartCoroutine(CountDown());
    }
    public void BtnClicked()
    {
        float nextPos = rope.localPosition.y - move;
        // From the start at 300, it takes 22 net presses to finish: the 22nd gives exactly -800,
        // which is not above the limit.
        if (nextPos > -800)
        {
            rope.localPosition = new Vector2(0, nextPos);
            return;
        }
        EndGame();
        StartCoroutine(WaitSeconds(() => { GetChar(); }));
    }
    public void GetChar()
    {
        Close();
        var get = Singleton<FriendMng>.Instance.Get(charac.Value);
        // Friends already owned get the item conversation, and new ones get the first-meeting
        // conversation.
        if (Singleton<MyFrdMng>.Instance.Value.Has(get.Type))
            exist.Conver(get);
        else
            conver.Conver(get);
    }
    IEnumerator WaitSeconds(Action action)
    {
        yield return new WaitForSeconds(1.4f);
        action?.Invoke();
    }
    IEnumerator CountDown()
    {
        while (true)
        {
            if (rope.localPosition.y < 300)
                rope.localPosition = new Vector2(0, rope.localPosition.y + move);
            yield return new WaitForSeconds(1 / difficulty);
        }
    }
    void EndGame()
    {
        StopCoroutine(countRoutine);
        foreach (var btn in GetComponentsInChildren<Button>())
            btn.interactable = false;

        transform.parent.GetComponent<FindConChk>().PickCost();
    }
    void Close()
    {
        gameObject.SetActive(false);
        // The object is already inactive at this point, so includeInactive must be true to find
        // the buttons again.
        foreach (var btn in GetComponentsInChildren<Button>(true))
            btn.interactable = true;
        rope.localPosition = new Vector2(0, 300);
    }

}
