/*
 * Lets the player switch between three cafes or buy the ones not yet owned. Load caches child
 * objects and calls SetImages, which marks each cafe sign as open, owned-but-closed or for sale
 * and fills the has array. DoorOpen either switches to an owned cafe and closes the board, or
 * shows a bill with the chosen cafe's picture and price. Buy then charges that price, records the
 * cafe with StoreMng and redraws the signs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class CafeShopBoard : MonoBehaviour {

    public SpriteAtlas stuffs;
    public CafeMng cafeMng;

    MyBerry myBerry;
    GameObject bill;
    Image cafe0sign, cafe1sign, cafe2sign;
    GameObject noBerry;

    Cafe cafe;
    /// <summary>
    /// Indexed by cafe number 0 to 2; true when that cafe is the current one or StoreMng already
    /// holds it. Only SetSign writes it.
    /// </summary>
    bool[] has = new bool[3];

    public void Load()
    {
        myBerry = transform.parent.Find("MyBerry").GetComponent<MyBerry>();
        bill = transform.Find("Bill").gameObject;
        cafe0sign = transform.Find("Cafe0Sign").GetComponent<Image>();
        cafe1sign = transform.Find("Cafe1Sign").GetComponent<Image>();
        cafe2sign = transform.Find("Cafe2Sign").GetComponent<Image>();
        noBerry = transform.Find("NoBerry").gameObject;

        myBerry.ShowBerry();

        bill.SetActive(false);
        noBerry.SetActive(false);

        SetImages();
    }

    public void DoorOpen(int cafe)
    {   
        noBerry.SetActive(false);

        if (has[cafe])
        {
            // The int from the button is cast straight to CafeType, so button numbers must match
            // the enum's order.
            Singleton<StoreMng>.Instance.Value.SetCurrentCafe((CafeType)cafe);
            cafeMng.UpdateCafeGO(Singleton<StoreMng>.Instance.Value.CurrentCafeType);

            Close();
            return;
        }

        bill.SetActive(true);

        bill.transform.Find("Stuff").GetComponent<Image>().sprite = stuffs.GetSprite("cafe" + cafe);
        // Kept so that Buy charges the cafe last shown on the bill; Buy relies on DoorOpen having
        // set it.
        this.cafe = Singleton<CafeDataMng>.Instance.GetCafeInfo((CafeType)cafe);

        bill.transform.Find("Cost").GetComponent<Text>().text = this.cafe.price.ToString() + "베리";
    }
    
    public void Buy()
    {
        //베리 있을 때만
        if(Singleton<InventoryMng>.Instance.Value.Berry < cafe.price)
        {
            noBerry.SetActive(true);
            
            return;
        }

        // Example: with 3000 berry and a price of 1200, 1800 remains and MyBerry shows a
        // difference of -1200.
        Singleton<InventoryMng>.Instance.Value.Sub(cafe.price);
        Singleton<StoreMng>.Instance.Value.Add(cafe);
        myBerry.ShowBerry();
        myBerry.ShowDiff(-cafe.price);

        SetImages();

        bill.SetActive(false);
    }

    public void NoBerryClose()
    {
        bill.SetActive(false);

        noBerry.SetActive(false);
    }

    public void Later()
    {
        bill.SetActive(false);
    }

    public void SetImages()
    {
        SetSign(cafe0sign, 0);
        SetSign(cafe1sign, 1);
        SetSign(cafe2sign, 2);
    }

    void SetSign(Image sign, int cafe)
    {
        // The current cafe is checked first, so it reads open whether or not StoreMng also lists
        // it.
        if(cafeMng.curCafe.type == (CafeType)cafe)
        {
            sign.sprite = stuffs.GetSprite("open");
            has[cafe] = true;
        }
        else if(Singleton<StoreMng>.Instance.Value.Get((CafeType)cafe) != null)
        {
            sign.sprite = stuffs.GetSprite("closed");
            has[cafe] = true;
        }
        else
        {
            sign.sprite = stuffs.GetSprite("needbuy");
            has[cafe] = false;
        }
    }

    public void Close()
    {
        transform.parent.gameObject.SetActive(false);
        bill.SetActive(true);
    }
}
