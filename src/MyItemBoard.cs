/*
 * Lists the inventory items the chosen friend can receive and shows the stat bonuses of a clicked
 * item. Give hands one item over and refreshes the list and the friend's stats. Init must run
 * before any Load or Close, since Close uses the Option panel it caches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyItemBoard : Board, IPointerClickHandler
{
    List<ItemUI> items = new List<ItemUI>();
    public const string prefabPath = "prefab/villa/PagesMyitem";
    readonly string itemPath = "img/item/";

    FriendInfo friendInfoObj;
    Image itemImage;
    Text happinessText;
    Text curiosityText;
    Text courageText;
    Text considerText;
    Text confidenceText;
    GameObject option;

    private Friend friendInfo;
    private bool isClicked;

    private ItemInfo itemInfo;



    public void Init()
    {
        friendInfoObj = transform.parent.Find("FriendInfo").GetComponent<FriendInfo>();
        option = transform.parent.Find("Option").gameObject;
        Transform status = option.transform.Find("Status");
        itemImage = status.Find("ItemImage").GetComponent<Image>();
        happinessText = status.Find("HappinessText").GetComponent<Text>();
        curiosityText = status.Find("CuriosityText").GetComponent<Text>();
        courageText = status.Find("CourageText").GetComponent<Text>();
        considerText = status.Find("ConsiderText").GetComponent<Text>();
        confidenceText = status.Find("ConfidenceText").GetComponent<Text>();
        option.SetActive(false);
    }

    /// <summary>
    /// Closes the list of an earlier friend first, so another friend can be opened over it.
    /// </summary>
    public void Load(Friend friendInfo)
    {
        Close();
        transform.Find("None").gameObject.SetActive(false);
        isClicked = false;
        this.friendInfo = friendInfo;
        Singleton<InventoryMng>.Instance.Value.ForEach((type, info) =>
        {
            // Items with a zero count are left out.
            if(info.Meta.Count > 0)
            {
                // A stat item is listed only for its own friend. The return skips just that
                // item.
                if (info.Meta.Option == ItemOption.stat && info.Meta.Friend != friendInfo.Type)
                {
                    return;
                }
                items.Add(ItemUI.BuildCount(info, 150f, new Vector2(111.3f, -127.75f)));
            }
        });
        if (items.Count == 0)
        {
            // With nothing to list, the board is shown with its "None" message instead of pages.
            gameObject.SetActive(true);
            transform.Find("None").gameObject.SetActive(true);
            return;
        }

        IEnumerable<GameObject> faces = from go in items select go.gameObject;
        Load(faces.ToArray(), prefabPath, 10f, 10f);
    }

    /// <summary>
    /// Load calls this first, so the item list never holds entries from an earlier friend.
    /// </summary>
    public override void Close()
    {
        base.Close();
        items.Clear();
        option.SetActive(false);
        gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked)
            return;

        GameObject ui = eventData.pointerCurrentRaycast.gameObject;

        if (ui.GetComponent<ItemUI>() == null)
            return;

        isClicked = true;

        // The clicked item is kept for ItemStatus and Give.
        this.itemInfo = ui.GetComponent<ItemUI>().info;

        option.SetActive(true);
        ItemStatus();

        isClicked = false;
    }

    public void ItemStatus()
    {
        // The image path joins the option and the type, so option stat and type X load
        // "img/item/stat/X". Each bonus is shown with a leading plus.
        itemImage.sprite = Resources.Load<Sprite>(itemPath + itemInfo.Meta.Option.ToString() + "/" + itemInfo.Meta.Type.ToString());
        happinessText.text = "+" + itemInfo.Meta.Status.happiness.ToString();
        curiosityText.text = "+" + itemInfo.Meta.Status.curiosity.ToString();
        courageText.text = "+" + itemInfo.Meta.Status.courage.ToString();
        considerText.text = "+" + itemInfo.Meta.Status.consider.ToString();
        confidenceText.text = "+" + itemInfo.Meta.Status.confidence.ToString();
    }

    public void Give()
    {
        Singleton<MyFrdMng>.Instance.Value.GiveItem(friendInfo.Type, itemInfo);
        Singleton<InventoryMng>.Instance.Value.Sub(itemInfo.Meta.Type, 1);

        // When the last one is given, the list is rebuilt so the entry disappears. Otherwise only
        // that entry's count label is updated.
        if (Singleton<InventoryMng>.Instance.Value.CountItem(itemInfo.Meta.Type) == 0)
        {
            Close();
            Load(friendInfo);
        }
        else
        {
            // The label is found through the item's entry, whichever page holds it.
            items.Find(item => item.info == itemInfo)
                .GetComponentInChildren<Text>(true).text = itemInfo.Cnt.ToString();
        }
        // The friend panel's stats are redrawn to show the item's effect.
        friendInfoObj.LoadStatus();
    }
}
