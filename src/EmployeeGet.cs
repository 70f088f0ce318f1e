/*
 * Popup reporting what the barista gathered while the cafe was closed. Load shows it, looks up its
 * child UI, and either credits berries and shows a message or, when the payout is not positive,
 * gives a random stat item and shows its icon. OpenImage and OpenText switch between the barista's
 * picture and the message view, and Close hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmployeeGet : MonoBehaviour
{
    private EmployeeInfo info;
    private Text getText;
    private Image image;
    private Image item;
    public void Load(int berry)
    {
        gameObject.SetActive(true);
        // Children are looked up on every Load, so Load must run before OpenImage or OpenText.
        getText = transform.Find("GetText").GetComponent<Text>();
        image = transform.Find("Image").GetComponent<Image>();
        item = transform.Find("Item").GetComponent<Image>();
        info = EmployeeDataMng.Instance.Value.LastBarista;
        image.sprite = Resources.Load<Sprite>("img/cafe/employ/open/" + info.type);
        image.gameObject.SetActive(false);
        // A zero argument means no amount was given, so the amount is computed from the time away.
        if (berry == 0)
            berry = EmployeeDataMng.Instance.Value.GetBerry();
        if (berry > 0)
        {
            item.gameObject.SetActive(false);
            // Clearing the sprite is what marks the berry case for OpenText.
            item.sprite = null;
            SetText("자리를\n비운 동안 " + berry + "베리를\n벌었어요!");
            InventoryMng.Instance.Value.Add(berry);
        }
        else
        {
            item.gameObject.SetActive(true);
            ItemMeta statItem = ItemMng.Instance.RandomStatItem();
            this.item.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(ItemOption.stat, statItem.Type));
            InventoryMng.Instance.Value.Add(statItem.Type);
            SetText("\n\n\n를 얻어왔어요!");
        }
    }
    private void SetText(string str)
    {
        getText.text = str;
    }
    public void OpenImage()
    {
        image.gameObject.SetActive(true);
        item.gameObject.SetActive(false);
        getText.gameObject.SetActive(false);
    }
    public void OpenText()
    {
        image.gameObject.SetActive(false);
        // The item icon comes back only when an item was brought.
        item.gameObject.SetActive(item.sprite != null);
        getText.gameObject.SetActive(true);
    }
    public void Close()
    {
        gameObject.SetActive(false); // 부모 오브젝트 { window/get_frame/employ }
    }
}
