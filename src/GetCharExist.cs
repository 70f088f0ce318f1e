/*
 * Plays the short conversation for a friend the player already owns, advancing one Conver child
 * per tap after a 0.5 s delay. Step 2 draws a random friend item and shows its icon. Step 3 adds
 * that item to the inventory, then 2 s later reruns FindConChk.ChkCon and hides the step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GetCharExist : MonoBehaviour, IPointerClickHandler
{
    public FindConChk FindConChk;
    Image character;
    Transform conver;
    Coroutine waitRoutine;
    int process;
    /// <summary>
    /// The item is chosen at step 2 and granted at step 3.
    /// </summary>
    ItemType item;
    bool canNext, isClicked;
    public void Init()
    {
        gameObject.SetActive(true);
        character = transform.Find("Char").GetComponent<Image>();
        conver = transform.Find("Conver");
        process = 0;
        canNext = false;
        isClicked = false;
    }

    public void Conver(Friend get)
    {
        Init();
        // The sprite path is built from the friend type.
        character.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(get.Type));

        OpenConver();
    }

    void OpenConver()
    {
        canNext = false;
        if (process != 0)
            conver.GetChild(process - 1).gameObject.SetActive(false);
        conver.GetChild(process).gameObject.SetActive(true);
        switch (process)
        {
            case 2:
                item = Singleton<ItemMng>.Instance.RandomCharItem().Type;
                conver.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(ItemOption.friend, item));
                break;
            case 3:
                Singleton<InventoryMng>.Instance.Value.Add(item);
                StartCoroutine(WaitSeconds(2, () => {
                    FindConChk.ChkCon();
                    Close();
                }));
                break;
        }

        // Step 3 ends on its own timer, so taps are unlocked only before it.
        if (process < 3)
        {
            waitRoutine = StartCoroutine(WaitSeconds(0.5f, () =>
            {
                canNext = true;
            }));
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Taps are ignored once step 3 is open, and isClicked blocks reentry.
        if (isClicked || !canNext || process > 2)
            return;
        isClicked = true;
        if (waitRoutine != null)
            StopCoroutine(waitRoutine);
        process += 1;
        OpenConver();
        isClicked = false;
    }
    IEnumerator WaitSeconds(float sec, Action action)
    {
        yield return new WaitForSeconds(sec);
        action?.Invoke();
    }
    public void Close()
    {
        conver.GetChild(3).gameObject.SetActive(false);
    }
}
