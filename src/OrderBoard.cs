/*
 * Shows up to five queued orders as cards in a row, plus a hint panel listing the materials of the
 * first order. AddOrder makes each card and, for the first order, fills the hint from MenuMng.
 * CheckHint lights a check mark for each correct material tap and keeps a score in matGet.
 * WhenSubmit grades the score, pops the order from OrderMng and calls Mark, which stamps the grade
 * on the first card. After half a second Mark clears the checks and reloads the cards from the
 * queue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

using System;

public class OrderBoard : MonoBehaviour {

    public SpriteAtlas stuff;
    public Transform hint;
    
    /// <summary>
    /// Local position for the next order card; each card added moves it 208 to the right.
    /// </summary>
    Vector3 nextMenuPos = Vector3.zero;
    /// <summary>
    /// Number of cards shown, capped at 5.
    /// </summary>
    int menuCnt;

    List<GameObject> orderedMenu = new List<GameObject>();

    /// <summary>
    /// Materials of the hinted menu; each index matches a check mark under the hint panel.
    /// </summary>
    List<MaterialType> mats = new List<MaterialType>();
    readonly string matPath = "img/material/diff/";

    bool isSubmit;
    /// <summary>
    /// Correct taps minus wrong taps since the last reset by HintCheckInActive.
    /// </summary>
    int matGet;

    /// <summary>
    /// Menu shown in the hint; null until the first order after a Load.
    /// </summary>
    MenuType? menu;
    void Awake()
    {
        nextMenuPos = new Vector2(0, 0);
        menuCnt = 0;       
    }

    public void Load()
    {
        
        // Load redraws from scratch: the cards are destroyed and the hint menu is reset, so the
        // queue's front order becomes the new hint.
        Close();

        var orders = Singleton<OrderMng>.Instance.Value;
        //바리스타 처음 만들때 주문이 있으면 그거 로드해주기

        menu = null;

        for (int i = 0; i < orders.Count; ++i)
        {
            var type = orders.ElementAt(i).menu.Type;
            AddOrder(type);
        }

        if(orders.Count == 0)
        {
            SetHintInactive();
        }
        

        
    }

    public void AddOrder(MenuType menu)
    {
        // Orders arriving while the board's parent is hidden are skipped; the next Load draws them
        // from OrderMng.
        if (!transform.parent.gameObject.activeSelf) return;
        if (!this.menu.HasValue)
        {
            this.menu = menu;
            SetHint();
        }

        // Past five cards nothing more is drawn, though the hint was already set above.
        if (menuCnt >= 5) return;

        menuCnt++;
        
        GameObject menuGO = new GameObject();
        menuGO.name = "order" + menuCnt;
        RectTransform menuRect = menuGO.AddComponent<RectTransform>();
        menuRect.SetParent(transform, false);
        

        menuRect.sizeDelta = new Vector2(208, 340);
        menuRect.localPosition = nextMenuPos;
        // With the pivot at the top-left corner, x values of 0, 208 and 416 put the cards edge to
        // edge.
        menuRect.pivot = new Vector2(0, 1);
        menuGO.AddComponent<Image>().sprite = stuff.GetSprite("order");
        
        
        GameObject imgGO = new GameObject();
        imgGO.name = menu.ToString();
        RectTransform imgRect = imgGO.AddComponent<RectTransform>();
        imgRect.SetParent(menuGO.transform, false);

        imgRect.sizeDelta = new Vector2(200, 200);
        imgRect.localPosition = new Vector2(0, -100);
        imgRect.pivot = new Vector2(0, 1);
        imgGO.AddComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(menu));
      
        orderedMenu.Add(menuGO);

        nextMenuPos.x += 208;
    }

    void Mark(int done)
    {
        GameObject markGO = new GameObject();
        RectTransform imgRect = markGO.AddComponent<RectTransform>();
        // The grade mark goes on the first card, the order being graded.
        imgRect.SetParent(orderedMenu[0].transform, false);

        imgRect.sizeDelta = new Vector2(200, 200);
        imgRect.localPosition = new Vector2(0, -100);
        imgRect.pivot = new Vector2(0, 1);
        markGO.AddComponent<Image>().sprite = stuff.GetSprite(done.ToString());

        // The reload waits so the mark stays visible for half a second.
        StartCoroutine(WaitSeconds(0.5f, () =>
        {
            HintCheckInActive();
            Load();
        }));

    }

    public void CheckHint(MaterialType type)
    {
        // A matching ingredient whose check is not lit yet raises matGet and lights that check; any
        // other tap lowers matGet by one.
        for(int i=0; i<mats.Count; ++i)
        {
            // The check row used is the hint panel for mats.Count materials, the same panel
            // SetHint showed.
            if(mats[i] == type && !hint.GetChild(mats.Count - 1).Find("Check").GetChild(i).gameObject.activeSelf)
            {
                matGet++;
                //1,2,3,4개일때 오브젝트를 활성화
                switch (mats.Count)
                {
                    case 1:
                        hint.GetChild(0).Find("Check").GetChild(i).gameObject.SetActive(true);
                        break;

                    case 2:
                        hint.GetChild(1).Find("Check").GetChild(i).gameObject.SetActive(true);
                        break;

                    case 3:
                        hint.GetChild(2).Find("Check").GetChild(i).gameObject.SetActive(true);
                        break;

                    case 4:
                        hint.GetChild(3).Find("Check").GetChild(i).gameObject.SetActive(true);
                        break;
                }
                return;
            }
        }
        // Example: for a three-material menu, taps A, C, a wrong one, then B give matGet 3 - 1 =
        // 2.
        matGet--;
    }

    public int WhenSubmit()
    {

        int done = 0;
        isSubmit = true;
        // With three materials, matGet 3 grades 2, matGet 2 grades 1, and anything lower grades 0.
        if (matGet == mats.Count)
        {
            done = 2;
        }
        else if (matGet + 1 == mats.Count)
        {
            done = 1;
        }
        
        // Mark only starts a delay, so the reload it schedules runs after the pop below and sees
        // the queue without this order.
        Mark(done);


        if (done == 0)
        {
            Singleton<OrderMng>.Instance.Pop(false);
        }
        else
        {
            Singleton<OrderMng>.Instance.Pop(true);
        }


        return done;
    }

    void SetHint()
    {
        if (!menu.HasValue) return;
        // A count outside 1 to 4 matches no case and leaves the hint panels as they were.
        mats = Singleton<MenuMng>.Instance.Get(menu.Value).Materials;

        switch (mats.Count)
        {
            case 1:
                HintActive(0);
                SetHintImg(hint.GetChild(0).GetChild(0).GetComponent<Image>(), mats[0]);

                break;

            case 2:
                HintActive(1);
                var imgs1 = hint.GetChild(1).GetComponentsInChildren<Image>();

                SetHintImg(imgs1[0], mats[0]);
                SetHintImg(imgs1[1], mats[1]);

                break;

            case 3:
                HintActive(2);
                var imgs2 = hint.GetChild(2).GetComponentsInChildren<Image>();
                
                SetHintImg(imgs2[0], mats[0]);
                SetHintImg(imgs2[1], mats[1]);
                SetHintImg(imgs2[2], mats[2]);

                break;

            case 4:
                HintActive(3);
                var imgs3 = hint.GetChild(3).GetComponentsInChildren<Image>();

                SetHintImg(imgs3[0], mats[0]);
                SetHintImg(imgs3[1], mats[1]);
                SetHintImg(imgs3[2], mats[2]);
                SetHintImg(imgs3[3], mats[3]);

                break;
        }
    }

    void HintActive(int idx)
    {
        for(int i=0; i<4; ++i)
        {
            if (i == idx)
            {
                hint.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                hint.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    void SetHintImg(Image img, MaterialType type)
    {
        img.sprite = Resources.Load<Sprite>(matPath + type.ToString());
        // The width follows the sprite's own width, while the height is fixed at 200.
        img.GetComponent<RectTransform>().sizeDelta = new Vector2(img.sprite.rect.width, 200);
    }
    void SetHintInactive()
    {
        hint.GetChild(0).gameObject.SetActive(false);
        hint.GetChild(1).gameObject.SetActive(false);
        hint.GetChild(2).gameObject.SetActive(false);
        hint.GetChild(3).gameObject.SetActive(false);
    }

    public void HintCheckInActive()
    {
        // Mark runs this before Load, while mats still holds the graded menu's materials, so the
        // right panel's checks are cleared.
        var parent = hint.GetChild(mats.Count - 1).Find("Check");
        for (int i = 0; i < parent.childCount; ++i)
        {
            parent.GetChild(i).gameObject.SetActive(false);
        }

        matGet = 0;
        isSubmit = false;
    }

    public void SubClose()
    {
        // Checks are only reset when a submit has happened since the last reset.
        if (isSubmit)
        {
            HintCheckInActive();
        }
    }

    public void Close()
    {
        foreach(var go in orderedMenu)
        {
            Destroy(go);
        }
        orderedMenu.Clear();
        nextMenuPos = new Vector2(0, 0);
        menuCnt = 0;
    }

    IEnumerator WaitSeconds(float sec, System.Action action)
    {
        yield return new WaitForSeconds(sec);
        action();
    }

    public void Clear()
    {
        Close();

        // Unlike Close, this also resets the order queue.
        Singleton<OrderMng>.Instance.Init();
    }
}
