/*
 * Shop screen. The player's star level decides which of the seven level tabs show and which item
 * pages OpenPage can open, with page 0 shown first. The event box offers a prize draw when TimeMng
 * allows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMng : MonoBehaviour
{
    public Transform item;
    public Transform level;
    public Button eventBox;
    private int star;
    private int prevPage;

    void Start()
    {
        star = StoreMng.Instance.Value.Star.Level;

        for (int i = 0; i < 7; i++)
        {
            // Tabs 0 through star are visible, so star 2 shows three tabs.
            if (i <= star)
            {
                level.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                level.GetChild(i).gameObject.SetActive(false);
            }
        }
        item.GetChild(0).gameObject.SetActive(true);
        prevPage = 0;

        if(!TimeMng.Instance.Value.CanEvent())
        {
            eventBox.interactable = false;
            eventBox.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    public void OpenPage(int page)
    {
        // Pages above the star level are locked, and reopening the current page does nothing.
        if (page > star) return;
        if (page == prevPage) return;

        item.GetChild(page).gameObject.SetActive(true);
        item.GetChild(prevPage).gameObject.SetActive(false);
        prevPage = page;
    }
    public void GetEvent()
    {
        eventBox.interactable = false;
        eventBox.transform.GetChild(0).gameObject.SetActive(true);
        eventBox.transform.GetChild(0).GetComponent<Text>().text = "당첨!";
        TimeMng.Instance.Value.ChangeEventTime();
        ItemMeta prize;
        // Range(0, 10) gives 0 to 9, so one draw in ten awards a friend item and the rest a stat
        // item; both are added to the inventory.
        if (Random.Range(0, 10) == 0)
        {
            prize = ItemMng.Instance.RandomCharItem();
            eventBox.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(ItemOption.friend, prize.Type));
        }
        else
        {
            prize = ItemMng.Instance.RandomStatItem();
            eventBox.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(ItemOption.stat, prize.Type));
        }
        InventoryMng.Instance.Value.Add(prize.Type);
    }
}
