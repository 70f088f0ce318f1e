/*
 * Keeps a saved count of purchases keyed by an integer code and writes it to disk after each
 * change. Add records a purchase, Use drops the record, and Refund takes the goods back out of the
 * inventory before dropping it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyMng : Singleton<BuyMng>
{
    BuyInfo data = new BuyInfo();
    public BuyInfo Value { get { return data; } }

    public void Add(int buy)
    {
        // The first purchase of a code starts its count at 1; each later one adds 1, so three
        // calls give 3.
        if (data.BuyCnt.ContainsKey(buy))
        {
            data.BuyCnt[buy] += 1;
        }
        else
        {
            data.BuyCnt[buy] = 1;
        }

        Save();
    }

    public void Use(int buy)
    {
        if (data.BuyCnt.ContainsKey(buy))
        {
            // The whole entry is removed rather than lowered by one, so a code bought twice is
            // cleared by one call.
            data.BuyCnt.Remove(buy);
            Save();
            return;
        }
    }

    public bool Refund(int buy)
    {
        if (data.BuyCnt.ContainsKey(buy))
        {
            // Codes below 30 are cast to ItemType and lose 10 of that item; 100 uses 100 tickets;
            // 10000 and 20000 pass the code itself to Sub; any other recorded code only loses its
            // record.
            if(buy < 30)
            {
                Singleton<InventoryMng>.Instance.Value.Sub((ItemType)buy, 10);
            }
            else if(buy == 100)
            {
                Singleton<InventoryMng>.Instance.Value.UseTicket(100);
            }
            else if(buy == 10000)
            {
                Singleton<InventoryMng>.Instance.Value.Sub(10000);
            }
            else if(buy == 20000)
            {
                Singleton<InventoryMng>.Instance.Value.Sub(20000);
            }
            data.BuyCnt.Remove(buy);
            Save();

            return true;
        }

        return false;
    }

    public void Load()
    {
        data = SaveLoadMng.LoadBuyInfo();

        if (data == null)
        {
            data = new BuyInfo();

            Save();
        }
    }

    public void Save()
    {
        SaveLoadMng.SaveBuyInfo(Value);
    }
}
