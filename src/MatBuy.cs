/*
 * A quantity and payment dialog for one material, opened from MatShopBoard. Init caches the child
 * texts and the MyBerry display and hides the dialog. Load takes the discount rate and the
 * five-value time array and writes the discount text. BuyOption sets the unit price, and Buy
 * charges berries, adds stock and tells MyMatsBoard to refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MatBuy : MonoBehaviour
{
    private MyBerry myBerry;

    private MaterialType type;
    private UnityEngine.UI.Text discountText;
    private GameObject noBerry;
    private UnityEngine.UI.Text priceText;
    private UnityEngine.UI.Text cntText;

    private int[] disTime = new int[5];
    private float disRate;
    private int cnt;
    private int price;
    private int unitPrice;

    public void Init(UnityEngine.UI.Text discountText)
    {
        noBerry = transform.Find("NoBerry").gameObject;
        gameObject.SetActive(false);
        this.discountText = discountText;

        myBerry = transform.parent.Find("MyBerry").GetComponent<MyBerry>();
        priceText = transform.Find("Cost").GetComponent<UnityEngine.UI.Text>();
        cntText = transform.Find("Cnt").GetComponent<UnityEngine.UI.Text>();
        
        noBerry.SetActive(false);
        myBerry.ShowBerry();
    }

    public void Load(float disRate, int[] disTime)
    {
        this.disTime = disTime;
        this.disRate = disRate;
        SetDisText(discountText.GetComponent<UnityEngine.UI.Text>());
    }

    /*
     * 재료를 선택했을 때 수량 선택 창을 연다.
     */
    public void BuyOption(MaterialType type)
    {
        gameObject.SetActive(true);
        noBerry.SetActive(false);
        // The discount is applied to the base price and rounded half up by adding 0.5 before
        // truncation, e.g. 150 at rate 0.25 gives 112.5 + 0.5, stored as 113.
        unitPrice = (int)(Singleton<MaterialMng>.Instance.Get(type).Price * (1 - disRate) + 0.5);
        cnt = 1;
        SetPrice();
        this.type = type;
    }

    public void UpCnt()
    {
        // Counts go 1, 10, 20 and so on; the first step adds 9 so counts land on multiples of ten.
        // The check stops growth at 1000.
        if (cnt < 1000)
        {
            if (cnt == 1)
            {
                cnt += 9;
            }
            else
            {
                cnt += 10;    
            }
            SetPrice();
        }
    }

    public void DownCnt()
    {
        // Mirror of UpCnt: 10 drops back to 1, other counts lose 10, and at 1 nothing changes.
        if (cnt > 9)
        {
            if (cnt == 10)
            {
                cnt -= 9;
            }
            else
            {
                cnt -= 10;
            }
            SetPrice();
        }
    }

    private void SetPrice()
    {
        price = unitPrice * cnt;
        cntText.text = cnt + "";
        priceText.text = price + "";
    }

    public void Buy()
    {
        // A shortfall only shows the noBerry panel, and the dialog stays open.
        if (price > Singleton<InventoryMng>.Instance.Value.Berry)
        {
            noBerry.SetActive(true);
        }
        else if (price < 0)
        {
            throw new Exception("invalid access: minus price");
        }
        else
        {
            Singleton<InventoryMng>.Instance.Value.Sub(price);
            Singleton<InventoryMng>.Instance.Value.Add(type, cnt);
            myBerry.ShowDiff(-price);
            myBerry.ShowBerry();
            transform.parent.Find("MyMats").GetComponent<MyMatsBoard>().Buy(type);
        }
    }

    private void SetDisText(UnityEngine.UI.Text text)
    {
        var str = "";

        // disTime holds, in order: a next-day flag (1 adds the tomorrow prefix), a
        // morning/afternoon flag (0 is morning), start hour, end hour and discount percent.
        if (disTime[0] == 1)
        {
            str += "내일 ";
        }
        str += (disTime[1] == 0) ? "오전\n" : "오후\n";
        str += disTime[2] + "시~";
        str += disTime[3] + "시\n모든 재료\n";
        str += disTime[4] + "% 할인";
        text.text = str;
    }
    
    public void Close()
    {
        myBerry.ShowNull();
        noBerry.SetActive(false);
        gameObject.SetActive(false);
    }
}
