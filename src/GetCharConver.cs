/*
 * Plays the first-meeting conversation for a newly found friend, showing one child of Conver per
 * process step. Conver adds the friend to the owned list and shows step 0, and taps advance
 * through steps 0 to 3, each after a 0.5 s delay. At step 4 taps are ignored, and ClickYes or
 * ClickNo choose the ending. Step 5 loads the villa scene after 2 s, and step 6 returns to
 * FindConChk after 2 s. Tutorial steps are shown alongside, chosen by isRe.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GetCharConver : MonoBehaviour, IPointerClickHandler
{
    public FindConChk FindConChk;
    Image character;
    Transform conver;
    Coroutine waitRoutine;
    int process;
    Friend get;
    /// <summary>
    /// Init does not reset isRe, so it persists across conversations for the lifetime of this
    /// component.
    /// </summary>
    bool canNext, isClicked, isTutorial, isRe;
    Transform tuto;
    public void Init()
    {
        isTutorial = Singleton<SettingMng>.Instance.Value.IsTutorial;
        if (isTutorial)
        {
            tuto = transform.parent.Find("Tutorial");
        }
        gameObject.SetActive(true);
        character = transform.Find("Char").GetComponent<Image>();
        conver = transform.Find("Conver");
        process = 0;
        canNext = false;
        isClicked = false;
    }

    public void Conver(Friend get)//**이파트는 처음 얻었을때만. 이미 있는 친구이면 이파트 건너뜀.**
    {
        Init();
        this.get = get;
        Singleton<MyFrdMng>.Instance.Value.Add(get);
        character.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(get.Type));

        OpenConver();
    }

    void OpenConver()
    {
        canNext = false;
        // Hides the previous step. After ClickNo jumps from 4 to 6 this hides step 5 instead, so
        // case 6 hides step 4 itself.
        if (process != 0)
            conver.GetChild(process - 1).gameObject.SetActive(false);
        conver.GetChild(process).gameObject.SetActive(true);
        switch (process)
        {
            case 1: conver.GetChild(1).GetComponentInChildren<Text>().text = get.Name; break;
            case 4:
                // The first tutorial pass shows tutorial step 4, and later passes show step 8.
                if (isTutorial && !isRe)
                {
                    tuto.GetChild(4).gameObject.SetActive(true);
                    isRe = true;
                }
                else if (isTutorial) 
                    tuto.GetChild(8).gameObject.SetActive(true); 
                break;
            case 5: 
                if(isTutorial) tuto.GetChild(8).gameObject.SetActive(false);
                StartCoroutine(WaitSeconds(2, () => {
                    // Restores the normal time scale before loading the villa scene.
                    Time.timeScale = 1f;
                    SceneManager.LoadScene("villa_scene");
                    gameObject.SetActive(false);
                    Close();
                })); //뽑기 끝났을때.
                break;
            case 6: //놀기 끝났을때==마지막
                if (isTutorial) { tuto.GetChild(4).gameObject.SetActive(false); tuto.GetChild(5).gameObject.SetActive(false); }
                conver.GetChild(4).gameObject.SetActive(false);
                StartCoroutine(WaitSeconds(2, () => {
                    if(isTutorial)
                    {
                        // The tutorial reopens the buy panel at zero cost through the repeat path.
                        FindConChk.ChkCon(true);
                    }
                    else
                    {
                        FindConChk.ChkCon();
                    }
                    Close();
                })); 
                break;
        }

        // Steps 4 and above wait for a button or end on their own timer, so they get no tap
        // unlock.
        if (process < 4)
        {
            waitRoutine = StartCoroutine(WaitSeconds(0.5f, () =>
            {
                canNext = true;
            }));
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // isClicked blocks reentry while a step opens, and canNext enforces the 0.5 s delay.
        if (isClicked || !canNext || process >= 4)
            return;
        isClicked = true;
        if (waitRoutine != null)
            StopCoroutine(waitRoutine);
        process += 1;
        OpenConver();
        isClicked = false;
    }
    public void ClickYes()
    {
        process += 1;
        OpenConver();
    }
    public void ClickNo()
    {
        process += 2;
        OpenConver();
    }
    public void TutoGo()
    {
        tuto.GetChild(4).gameObject.SetActive(false);
        tuto.GetChild(5).gameObject.SetActive(true);
    }
    IEnumerator WaitSeconds(float sec, Action action)
    {
        yield return new WaitForSeconds(sec);
        action?.Invoke();
    }
    public void Close()
    {
        conver.GetChild(5).gameObject.SetActive(false);
        conver.GetChild(6).gameObject.SetActive(false);
    }
}
