using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DoneBoard : MonoBehaviour
{
    private readonly string statItemPath = "img/item/stat/";
    public Image charPos;
    public Text get;
    public Text lost;
    public Transform itemGet;
    public GameObject charChoice;
    Parttime parttime;

    public void Load(Parttime parttime, int itemCnt)
    {
        this.parttime = parttime;
        gameObject.SetActive(true);
        switch (parttime)
        {
            case Parttime.Babysitter:
                var frd = Singleton<ParttimeDataMng>.Instance.Value.BabysitterFrd;
                charPos.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(frd.Type));
                Singleton<ParttimeDataMng>.Instance.Value.BabysitterTimeToDone();
                get.text = "+ " + Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(frd.Status.consider).ToString() + "베리";
                lost.text = "행복 -5";
                ItemGet(itemCnt, frd.Type);
                Singleton<InventoryMng>.Instance.Value.Add(Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(frd.Status.consider));
                Singleton<ParttimeDataMng>.Instance.Value.ChangeBabysitterFrd(null);
                frd.AddHappiness(-5);
                int q1 = frd.IsQuest(QuestType.Babysitter);
                switch (q1)
                {
                    case 0:
                        frd.QuestDone(0);
                        break;
                    case 1:
                        frd.QuestDone(1);
                        break;
                    case 2:
                        frd.QuestDone(2);
                        break;
                }
                break;
            case Parttime.Sandwich:
                var frd2 = Singleton<ParttimeDataMng>.Instance.Value.SandwichFrd;
                charPos.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(frd2.Type));
                Singleton<ParttimeDataMng>.Instance.Value.SandwichTimeToDone();
                get.text = "+ " + Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(frd2.Status.confidence).ToString() + "베리";
                lost.text = "행복 -5";
                ItemGet(itemCnt, frd2.Type);
                Singleton<InventoryMng>.Instance.Value.Add(Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(frd2.Status.confidence));
                Singleton<ParttimeDataMng>.Instance.Value.ChangeSandwichFrd(null);
                frd2.AddHappiness(-5);
                int q2 = frd2.IsQuest(QuestType.Sandwich);
                switch (q2)
                {
                    case 0:
                        frd2.QuestDone(0);
                        break;
                    case 1:
                        frd2.QuestDone(1);
                        break;
                    case 2:
                        frd2.QuestDone(2);
                        break;
                }
                break;
            case Parttime.Delivery:
                var frd3 = Singleton<ParttimeDataMng>.Instance.Value.DeliveryFrd;
                charPos.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(frd3.Type));
                Singleton<ParttimeDataMng>.Instance.Value.DeliveryTimeToDone();
                get.text = "+ " + Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(frd3.Status.courage).ToString() + "베리";
                lost.text = "행복 -5";
                ItemGet(itemCnt, frd3.Type);
                Singleton<InventoryMng>.Instance.Value.Add(Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(frd3.Status.courage));
                Singleton<ParttimeDataMng>.Instance.Value.ChangeDeliveryFrd(null);
                frd3.AddHappiness(-5);
                int q3 = frd3.IsQuest(QuestType.Delivery);
                switch (q3)
                {
                    case 0:
                        frd3.QuestDone(0);
                        break;
                    case 1:
                        frd3.QuestDone(1);
                        break;
                    case 2:
                        frd3.QuestDone(2);
                        break;
                }
                break;
            case Parttime.Salon:
                var frd4 = Singleton<ParttimeDataMng>.Instance.Value.SalonFrd;
                charPos.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(frd4.Type));
                Singleton<ParttimeDataMng>.Instance.Value.SalonTimeToDone();
                Singleton<InventoryMng>.Instance.Value.Add(Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(frd4.Status.curiosity));
                get.text = "+ " + Singleton<ParttimeDataMng>.Instance.Value.ParttimeCost(frd4.Status.curiosity).ToString() + "베리";
                lost.text = "행복 -5";
                ItemGet(itemCnt, frd4.Type);
                Singleton<ParttimeDataMng>.Instance.Value.ChangeSalonFrd(null);
                frd4.AddHappiness(-5);
                int q4 = frd4.IsQuest(QuestType.Salon);
                switch (q4)
                {
                    case 0:
                        frd4.QuestDone(0);
                        break;
                    case 1:
                        frd4.QuestDone(1);
                        break;
                    case 2:
                        frd4.QuestDone(2);
                        break;
                }
                break;
        }
    }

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
