/*
 * Decides which panel the friend-search screen shows and what a search costs. ChkCon hides every
 * child except the berry display, map button and star, then shows a wait timer, a
 * not-enough-berries notice or the buy panel with its cost. The cost comes from the value stored
 * in TimeMng, or from PickCost, which derives it from the star level and saves it back. In
 * tutorial mode the cost is zero, dog and rabbit stock is topped up to ten, and those two friends
 * are removed. Init must run before ChkCon, because Off uses the objects Init caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FindConChk : MonoBehaviour
{
    /// <summary>
    /// Indexed by star level 0-6, and PickCost adds one random offset; for example, level 2 with
    /// -100 gives 4900.
    /// </summary>
    readonly int[] findCostByLevel = { 1000, 3000, 5000, 7000, 9000, 10000, 12000 };
    readonly int[] findCostList = { -250, -200, -100, 0, 100, 200, 250 };
    private System.Random random = new System.Random();
    GameObject timeLimit, needBerry, ropeBuy;
    MyBerry myBerry;
    GameObject btnMap;
    bool isTutorial;
    Transform tuto;
    int cost;
    public void Init()
    {
        isTutorial = Singleton<SettingMng>.Instance.Value.IsTutorial;
        timeLimit = transform.Find("TimeLimit").gameObject;
        needBerry = transform.Find("NeedBerry").gameObject;
        ropeBuy = transform.Find("RopeBuy").gameObject;
        myBerry = transform.Find("MyBerry").GetComponent<MyBerry>();
        btnMap = transform.Find("BtnMap").gameObject;

        myBerry.ShowBerry();
    }
    public void ChkCon(bool re=false)
    {
        Off();
        if(re)
        {
            // This repeat pass uses the tuto reference cached by an earlier tutorial call and
            // offers a free buy on tutorial step 6.
            cost = 0;
            tuto.gameObject.SetActive(true);
            tuto.GetChild(6).gameObject.SetActive(true);
            ropeBuy.SetActive(true);
            ropeBuy.GetComponentInChildren<Text>().text = cost.ToString() + "베리";
            return;
        }
        if (isTutorial)
        {
            cost = 0;
            tuto = transform.Find("Tutorial");
            tuto.gameObject.SetActive(true);
            tuto.GetChild(0).gameObject.SetActive(true);
            var doggie = Singleton<InventoryMng>.Instance.Value.Get(ItemType.Dog);
            var bunnie = Singleton<InventoryMng>.Instance.Value.Get(ItemType.Rabbit);
            int dogCnt = doggie == null ? 0 : doggie.Cnt;
            int rabbitCnt = bunnie == null ? 0 : bunnie.Cnt;
            // Tops each count up to ten; for example, 3 dogs get 7 more.
            Singleton<InventoryMng>.Instance.Value.Add(ItemType.Dog, 10 - dogCnt);
            Singleton<InventoryMng>.Instance.Value.Add(ItemType.Rabbit, 10 - rabbitCnt);

            Singleton<MyFrdMng>.Instance.Value.Remove(FriendType.Dog);
            Singleton<MyFrdMng>.Instance.Value.Remove(FriendType.Rabbit);
        }
        else
        {
            cost = Singleton<TimeMng>.Instance.Value.FindCost;
            // A stored cost of -1 means no cost has been picked yet.
            if (cost == -1)
                PickCost();
        }
        
        if (!isTutorial && !Singleton<TimeMng>.Instance.Value.CheckFindTime())
        {
            timeLimit.SetActive(true);
            var time = Singleton<TimeMng>.Instance.Value.FindWaitTime();
            StartCoroutine(AfterWait((float)time.TotalSeconds));
            // The minutes are rounded up, so 4 min 30 s shows 5, and AfterWait reruns ChkCon once
            // the wait elapses.
            timeLimit.GetComponentInChildren<Text>().text = ((int)time.TotalMinutes + 1).ToString();
        }
        else if (Singleton<InventoryMng>.Instance.Value.Berry < cost)
        {
            needBerry.SetActive(true);
            needBerry.GetComponentInChildren<Text>().text = cost.ToString() + "베리";
        }
        else
        {
            ropeBuy.SetActive(true);
            ropeBuy.GetComponentInChildren<Text>().text = cost.ToString() + "베리";
        }
    }
    public void Off()
    {
        // GetComponentInChildren<Transform> returns this object's own Transform, so the loop walks
        // its direct children.
        foreach (Transform child in GetComponentInChildren<Transform>())
            child.gameObject.SetActive(false);
        myBerry.gameObject.SetActive(true);
        btnMap.SetActive(true);
        transform.Find("Star").gameObject.SetActive(true);
    }
    public void PickCost()
    {
        cost = findCostByLevel[Singleton<StoreMng>.Instance.Value.Star.Level] + findCostList[random.Next(0,7)];
        Singleton<TimeMng>.Instance.Value.ChangeFindCost(cost);
    }
    IEnumerator AfterWait(float time)
    {
        yield return new WaitForSeconds(time);
        ChkCon();
    }
    public void TutoNotBuy()
    {
        tuto.GetChild(0).gameObject.SetActive(false);
        tuto.GetChild(1).gameObject.SetActive(true);
    }
}
