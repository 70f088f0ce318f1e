/*
 * Drives the item picker shown before a find game, and Init must run before Load because it
 * locates the sibling FindGame and MyBerry objects. Load charges the find cost outside the
 * tutorial, builds a card for every friend item held, greys out cards below the use amount and
 * hands the cards to Board.Load. A click selects a card and moves one shared highlight onto it.
 * UseItem then spends the use amount of that item and starts a find for its friend, while
 * UnUseItem starts one without a friend. Close clears the card list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

public class ItemUse : Board, IPointerClickHandler
{
    public const string prefabPath = "prefab/find/PagesItem";

    private GameObject selected;
    private ItemInfo item;

    private FindGame findGame;
    private MyBerry myBerry;

    private GameObject needSelect;

    private bool isClicked;
    private List<ItemUI> items = new List<ItemUI>();
    /// <summary>
    /// Units spent per use; cards holding fewer than this get the inactive overlay.
    /// </summary>
    private readonly int useCnt = 10;

    private bool isTutorial;

    private Transform tuto;

    /// <summary>
    /// Set on the first tutorial Load so that later tutorial Loads take the second branch, which
    /// relies on tuto having been found then.
    /// </summary>
    private bool isRe;

    public void Init()
    {
        isTutorial = SettingMng.Instance.Value.IsTutorial;

        findGame = transform.parent.Find("FindGame").GetComponent<FindGame>();
        myBerry = transform.parent.Find("MyBerry").GetComponent<MyBerry>();

        needSelect = transform.Find("NeedSelect").gameObject;
    }

    /// <summary>
    /// Takes the current find cost from TimeMng and shows it as a negative change; the display
    /// update runs whatever Sub returns.
    /// </summary>
    public void UseBerry()
    {
        int berry = TimeMng.Instance.Value.FindCost;
        InventoryMng.Instance.Value.Sub(berry);
        myBerry.ShowDiff(-berry);
        myBerry.ShowBerry();
    }

    public void Load()
    {
        gameObject.SetActive(true);
        needSelect.SetActive(false);

        transform.Find("None").gameObject.SetActive(false);

        // Tutorial steps are children of the sibling Tutorial object and are switched by index.
        if (isTutorial && !isRe)
        {
            isRe = true;
            tuto = transform.parent.Find("Tutorial");
            tuto.GetChild(0).gameObject.SetActive(false);
            tuto.GetChild(1).gameObject.SetActive(false);
            tuto.GetChild(2).gameObject.SetActive(true);

        }
        else if (isTutorial)
        {
            tuto.GetChild(6).gameObject.SetActive(false);

            tuto.GetChild(7).gameObject.SetActive(true);
        }
        else
        {
            UseBerry();
        }

        isClicked = false;
        selected = null;
        item = null;

        // Only friend-option items become cards. The items list is not cleared here, so it still
        // holds cards from a previous Load unless Close ran in between.
        InventoryMng.Instance.Value.ForEach((type, info) =>
        {
            if (info.Meta.Option == ItemOption.friend)
            {
                ItemUI go = ItemUI.BuildCount(info, 300, new Vector2(250, -33));

                SetInActive(go);

                items.Add(go);
            }
        });
        // With no friend items, the None message is shown and Board.Load is skipped.
        if (items.Count == 0)
        {
            transform.Find("None").gameObject.SetActive(true);
            return;
        }
        IEnumerable<GameObject> ie = items.Select(go => go.gameObject);
        base.Load(ie.ToArray(), prefabPath);
    }


    /// <summary>
    /// Ignores clicks while a selection is in progress, on objects with more than one child and on
    /// objects without an ItemUI; otherwise it records that card's item and moves the highlight.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked)
        {
            return;
        }
        GameObject clicked = eventData.pointerCurrentRaycast.gameObject;
        if (clicked.transform.childCount > 1)
        {
            return;
        }
        if (clicked.GetComponent<ItemUI>() == null)
        {
            return;
        }
        isClicked = true;

        needSelect.SetActive(false);
        item = clicked.GetComponent<ItemUI>().info;
        SetSelected(clicked.transform);
        isClicked = false;
    }


    /// <summary>
    /// Adds a 300 by 300 overlay tagged inactive at offset (150, -150) to cards holding fewer than
    /// useCnt units.
    /// </summary>
    public void SetInActive(ItemUI parent)
    {
        string path = "img/find/inactive";

        if (parent.info.Cnt < useCnt)
        {
            GameObject go = new GameObject();
            go.tag = "inactive";
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.SetParent(parent.transform, false);
            rect.sizeDelta = new Vector2(300, 300);
            rect.localScale = new Vector2(1, 1);
            rect.localPosition = new Vector2(150, -150);
            go.AddComponent<Image>().sprite = Resources.Load<Sprite>(path);
        }
    }

    /// <summary>
    /// Creates the highlight once and afterwards only reparents it, so at most one card shows it.
    /// </summary>
    public void SetSelected(Transform parent)
    {
        string path = "img/find/selected";

        if (selected == null)
        {
            selected = new GameObject();

            RectTransform rect = selected.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.sizeDelta = new Vector2(300, 300);
            rect.localScale = new Vector2(1, 1);
            rect.localPosition = new Vector2(150, -150);


            selected.AddComponent<Image>().sprite = Resources.Load<Sprite>(path);
        }
        else
        {
            selected.transform.SetParent(parent, false);
            selected.transform.localPosition = new Vector2(150, -150);
        }
    }

    /// <summary>
    /// Without a selection it only shows the NeedSelect prompt. The item is subtracted before Close
    /// and StartFind; Inventory.Sub(ItemType, int) leaves the count unchanged if fewer than useCnt
    /// units are held.
    /// </summary>
    public void UseItem()
    {
        if (item == null)
        {
            needSelect.SetActive(true);
            return;
        }
        InventoryMng.Instance.Value.Sub(item.Meta.Type, useCnt);
        Close();
        gameObject.SetActive(false);
        findGame.StartFind(item.Meta.Friend);
    }

    public void UnUseItem()
    {
        Close();
        gameObject.SetActive(false);
        findGame.StartFind();
    }

    /// <summary>
    /// Tutorial branch that hides tutorial step 2 and shows step 3.
    /// </summary>
    public void TutoNotUse()
    {
        tuto.GetChild(2).gameObject.SetActive(false);

        tuto.GetChild(3).gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the cards after the base close so the next Load starts from an empty list.
    /// </summary>
    public override void Close()
    {
        base.Close();
        items.Clear();
    }
}
