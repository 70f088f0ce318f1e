/*
 * Shows the result of a finished part-time job and pays it out. Load reads the friend recorded for
 * the job, shows their portrait, marks the job's time done, grants berries computed from that
 * job's stat, and grants up to three items. It then clears the job's friend, takes 5 happiness and
 * completes a matching quest. Close hides the board and reopens the CharChoiceBoard set to the
 * same job.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DoneBoard : MonoBehaviour
{
    /// <summary>
    /// Folder that ItemGet prefixes to each item's type to load its sprite, for character items as
    /// well as stat items.
    /// </summary>
    private readonly string statItemPath = "img/item/stat/";
    public Image charPos;
    public Text get;
    public Text lost;
    /// <summary>
    /// Parent of three slots: child 0 shows one item, child 1 shows two, and child 2 shows three.
    /// </summary>
    public Transform itemGet;
    public GameObject charChoice;
    /// <summary>
    /// Job from the last Load; Close uses it to reopen the matching choice board.
    /// </summary>
    Parttime parttime;

    public void Load(Parttime parttime, int itemCnt)
    {
        // Stored before the switch so that Close sees it; an unmatched value only activates the
        // board.
        this.parttime = parttime;
        gameObject.SetActive(true);
        switch (parttime)
        {
            case Parttime.Babysitter:
                // The friend is read into a local before ChangeBabysitterFrd(null) clears it, so
                // the later happiness and quest calls still reach that friend.
                var babysitterFrd = Singleton<ParttimeDataMng>.Instance.Value.BabysitterFrd;
                charPos.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(babysitterFrd.Type));
                Singleton<ParttimeDataMng>.Instance.Value.BabysitterTimeToDone();
                // The berries shown and the berries added both come from ParttimeCost of the job's
                // stat: consider here, confidence for sandwich, courage for delivery and curiosity
                // for salon.
                get.text = "+ " + Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(babysitterFrd.Status.consider).ToString() + "베리";
                lost.text = "행복 -5";
                ItemGet(itemCnt, babysitterFrd.Type);
                Singleton<InventoryMng>.Instance.Value.Add(Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(babysitterFrd.Status.consider));
                Singleton<ParttimeDataMng>.Instance.Value.ChangeBabysitterFrd(null);
                babysitterFrd.AddHappiness(-5);
                // An IsQuest result of 0, 1 or 2 is passed on to QuestDone unchanged; any other
                // value completes nothing.
                int babysitterQuest = babysitterFrd.IsQuest(QuestType.Babysitter);
                switch (babysitterQuest)
                {
                    case 0:
                        babysitterFrd.QuestDone(0);
                        break;
                    case 1:
                        babysitterFrd.QuestDone(1);
                        break;
                    case 2:
                        babysitterFrd.QuestDone(2);
                        break;
                }
                break;
            case Parttime.Sandwich:
                var sandwichFrd = Singleton<ParttimeDataMng>.Instance.Value.SandwichFrd;
                charPos.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(sandwichFrd.Type));
                Singleton<ParttimeDataMng>.Instance.Value.SandwichTimeToDone();
                get.text = "+ " + Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(sandwichFrd.Status.confidence).ToString() + "베리";
                lost.text = "행복 -5";
                ItemGet(itemCnt, sandwichFrd.Type);
                Singleton<InventoryMng>.Instance.Value.Add(Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(sandwichFrd.Status.confidence));
                Singleton<ParttimeDataMng>.Instance.Value.ChangeSandwichFrd(null);
                sandwichFrd.AddHappiness(-5);
                int sandwichQuest = sandwichFrd.IsQuest(QuestType.Sandwich);
                switch (sandwichQuest)
                {
                    case 0:
                        sandwichFrd.QuestDone(0);
                        break;
                    case 1:
                        sandwichFrd.QuestDone(1);
                        break;
                    case 2:
                        sandwichFrd.QuestDone(2);
                        break;
                }
                break;
            case Parttime.Delivery:
                var deliveryFrd = Singleton<ParttimeDataMng>.Instance.Value.DeliveryFrd;
                charPos.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(deliveryFrd.Type));
                Singleton<ParttimeDataMng>.Instance.Value.DeliveryTimeToDone();
                get.text = "+ " + Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(deliveryFrd.Status.courage).ToString() + "베리";
                lost.text = "행복 -5";
                ItemGet(itemCnt, deliveryFrd.Type);
                Singleton<InventoryMng>.Instance.Value.Add(Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(deliveryFrd.Status.courage));
                Singleton<ParttimeDataMng>.Instance.Value.ChangeDeliveryFrd(null);
                deliveryFrd.AddHappiness(-5);
                int deliveryQuest = deliveryFrd.IsQuest(QuestType.Delivery);
                switch (deliveryQuest)
                {
                    case 0:
                        deliveryFrd.QuestDone(0);
                        break;
                    case 1:
                        deliveryFrd.QuestDone(1);
                        break;
                    case 2:
                        deliveryFrd.QuestDone(2);
                        break;
                }
                break;
            case Parttime.Salon:
                var salonFrd = Singleton<ParttimeDataMng>.Instance.Value.SalonFrd;
                charPos.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(salonFrd.Type));
                Singleton<ParttimeDataMng>.Instance.Value.SalonTimeToDone();
                // Salon adds the berries before setting the text, unlike the other jobs; both
                // steps read ParttimeCost of curiosity.
                Singleton<InventoryMng>.Instance.Value.Add(Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(salonFrd.Status.curiosity));
                get.text = "+ " + Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(salonFrd.Status.curiosity).ToString() + "베리";
                lost.text = "행복 -5";
                ItemGet(itemCnt, salonFrd.Type);
                Singleton<ParttimeDataMng>.Instance.Value.ChangeSalonFrd(null);
                salonFrd.AddHappiness(-5);
                int salonQuest = salonFrd.IsQuest(QuestType.Salon);
                switch (salonQuest)
                {
                    case 0:
                        salonFrd.QuestDone(0);
                        break;
                    case 1:
                        salonFrd.QuestDone(1);
                        break;
                    case 2:
                        salonFrd.QuestDone(2);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Counts 1, 2 and 3 each turn on their own slot and add every shown item to the inventory; 0
    /// or any other count grants nothing.
    /// </summary>
    void ItemGet(int itemCnt, FriendType type)
    {
        if (itemCnt == 0)
            return;
        else if (itemCnt == 1)
        {
            itemGet.GetChild(0).gameObject.SetActive(true);
            var item = Singleton<ItemMng>.Instance.RandomStatItem(type);
            itemGet.GetChild(0).GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(statItemPath + item.Type);
            Singleton<InventoryMng>.Instance.Value.Add(item.Type);
        }
        else if (itemCnt == 2)
        {
            ItemMeta item;
            // Random.Range with int bounds excludes the maximum, so only the first of the two
            // items has a 1-in-20 (5%) chance of being a character item; the second is always a
            // stat item for this friend.
            if (Random.Range(0, 20) == 0)
            {
                item = Singleton<ItemMng>.Instance.RandomCharItem();
            }
            else
            {
                item = Singleton<ItemMng>.Instance.RandomStatItem(type);
            }

            itemGet.GetChild(1).gameObject.SetActive(true);
            itemGet.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(statItemPath + item.Type);
            Singleton<InventoryMng>.Instance.Value.Add(item.Type);
            item = Singleton<ItemMng>.Instance.RandomStatItem(type);
            itemGet.GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(statItemPath + item.Type);
            Singleton<InventoryMng>.Instance.Value.Add(item.Type);
        }
        else if (itemCnt == 3)
        {
            ItemMeta item;
            // With three items, that chance rises to 1 in 15, still for the first item only.
            if (Random.Range(0, 15) == 0)
            {
                item = Singleton<ItemMng>.Instance.RandomCharItem();
            }
            else
            {
                item = Singleton<ItemMng>.Instance.RandomStatItem(type);
            }
            itemGet.GetChild(2).gameObject.SetActive(true);
            itemGet.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(statItemPath + item.Type);
            Singleton<InventoryMng>.Instance.Value.Add(item.Type);
            item = Singleton<ItemMng>.Instance.RandomStatItem(type);
            itemGet.GetChild(2).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(statItemPath + item.Type);
            Singleton<InventoryMng>.Instance.Value.Add(item.Type);
            item = Singleton<ItemMng>.Instance.RandomStatItem(type);
            itemGet.GetChild(2).GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>(statItemPath + item.Type);
            Singleton<InventoryMng>.Instance.Value.Add(item.Type);
        }
    }

    /// <summary>
    /// Sets Job before calling Load because Load reads it; for an unmatched job only this board is
    /// hidden.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        switch (parttime)
        {
            case Parttime.Babysitter:
                charChoice.SetActive(true);
                charChoice.GetComponent<CharChoiceBoard>().Job = Parttime.Babysitter;
                charChoice.GetComponent<CharChoiceBoard>().Load();
                gameObject.SetActive(false);
                break;
            case Parttime.Sandwich:
                charChoice.SetActive(true);
                charChoice.GetComponent<CharChoiceBoard>().Job = Parttime.Sandwich;
                charChoice.GetComponent<CharChoiceBoard>().Load();
                gameObject.SetActive(false);
                break;
            case Parttime.Delivery:
                charChoice.SetActive(true);
                charChoice.GetComponent<CharChoiceBoard>().Job = Parttime.Delivery;
                charChoice.GetComponent<CharChoiceBoard>().Load();
                gameObject.SetActive(false);
                break;
            case Parttime.Salon:
                charChoice.SetActive(true);
                charChoice.GetComponent<CharChoiceBoard>().Job = Parttime.Salon;
                charChoice.GetComponent<CharChoiceBoard>().Load();
                gameObject.SetActive(false);
                break;
        }
    }
}
