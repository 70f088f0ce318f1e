/*
 * Keeps the player's tickets, berries and per-type counts of items, materials and basket menus in
 * three dictionaries, and saves through InventoryMng after each change. An entry is created on
 * first add with its metadata taken from ItemMng, MaterialMng or MenuMng. It is removed once a
 * subtraction brings its count to exactly zero, so Get returns null and the Count methods return 0
 * for anything not held. Several removals also call BuyMng.Instance.Use with fixed or item-derived
 * numbers before saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Inventory : VersionSave
{
    private int ticket;
    private int berry;

    public int Ticket { get { return ticket; } }
    public int Berry { get { return berry; } }

    private Dictionary<ItemType, ItemInfo> items = new Dictionary<ItemType, ItemInfo>();
    private Dictionary<MaterialType, MaterialInfo> materials = new Dictionary<MaterialType, MaterialInfo>();
    private Dictionary<MenuType, MenuInfo> basket = new Dictionary<MenuType, MenuInfo>();

    public MaterialInfo Get(MaterialType type)
    {
        if (!materials.ContainsKey(type))
        {
            return null;
        }
        return materials[type];
    }

    public ItemInfo Get(ItemType type)
    {
        if (!items.ContainsKey(type))
        {
            return null;
        }
        return items[type];
    }

    public MenuInfo Get(MenuType type)
    {
        if (!basket.ContainsKey(type))
        {
            return null;
        }
        return basket[type];
    }

    /// <summary>
    /// Walks the keys and looks each value up again; the action must not add or remove keys,
    /// because changing a Dictionary during enumeration throws.
    /// </summary>
    public void ForEach(Action<ItemType, ItemInfo> action)
    {
        foreach (ItemType type in items.Keys)
        {
            action.Invoke(type, items[type]);
        }
    }

    /// <summary>
    /// Passes only the material type; callers read counts through CountMat or Get.
    /// </summary>
    public void ForEach(Action<MaterialType> action)
    {
        foreach (MaterialType type in materials.Keys)
        {
            action.Invoke(type);
        }
    }

    public void ForEach(Action<MenuInfo> action)
    {
        foreach (MenuInfo info in basket.Values)
        {
            action.Invoke(info);
        }
    }

    /// <summary>
    /// Increments an existing entry, or creates one with count 1 from ItemMng's metadata.
    /// </summary>
    public void Add(ItemType type)
    {
        if (items.ContainsKey(type))
        {
            items[type].Cnt += 1;
        }
        else
        {
            items.Add(type, new ItemInfo(ItemMng.Instance.Get(type), 1));
        }

        InventoryMng.Instance.Save();
    }

    /// <summary>
    /// Works like Add(ItemType) but adds cnt; a negative cnt is added as is, with no floor at zero.
    /// </summary>
    public void Add(ItemType type, int cnt)
    {
        if (items.ContainsKey(type))
        {
            items[type].Cnt += cnt;
        }
        else
        {
            items.Add(type, new ItemInfo(ItemMng.Instance.Get(type), cnt));
        }

        InventoryMng.Instance.Save();
    }

    public void Add(MaterialType type, int count)
    {
        if (materials.ContainsKey(type))
        {
            materials[type].Cnt += count;
        }
        else
        {
            materials.Add(type, new MaterialInfo(MaterialMng.Instance.Get(type), count));
        }

        InventoryMng.Instance.Save();
    }

    public void Add(MenuType type)
    {
        if (basket.ContainsKey(type))
        {
            basket[type].Cnt++;
        }
        else
        {
            basket.Add(type, new MenuInfo(MenuMng.Instance.Get(type), 1));
        }

        InventoryMng.Instance.Save();
    }

    public void AddTicket(int ticket)
    {
        this.ticket += ticket;
        InventoryMng.Instance.Save();
    }

    /// <summary>
    /// Clamps the ticket balance at zero, e.g. 3 tickets minus 5 leaves 0, then calls
    /// BuyMng.Instance.Use(100) before saving.
    /// </summary>
    public void UseTicket(int ticket)
    {
        this.ticket -= ticket;
        if (this.ticket < 0)
        {
            this.ticket = 0;
        }
        BuyMng.Instance.Use(100);
        InventoryMng.Instance.Save();
    }

    /// <summary>
    /// Adds berries without any bound; Sub(int) is the checked counterpart.
    /// </summary>
    public void Add(int berry)
    {
        this.berry += berry;
        InventoryMng.Instance.Save();
    }

    /// <summary>
    /// If count is above the held amount, nothing changes. If it is equal, the entry is removed,
    /// e.g. holding 10 and subtracting 10 deletes it. BuyMng.Instance.Use receives the item type as
    /// an int whenever the item is held, and the save runs in every case.
    /// </summary>
    public void Sub(ItemType item, int count)
    {
        if (items.ContainsKey(item))
        {
            BuyMng.Instance.Use((int)item);

            if (items[item].Cnt > count)
            {
                items[item].Cnt -= count;
            }
            else if (items[item].Cnt == count)
            {
                items[item].Cnt = 0;
                items.Remove(item);
            }
        }
        InventoryMng.Instance.Save();
    }


    /// <summary>
    /// Unlike the item version, asking for more than is held, or for an absent material, throws an
    /// exception naming the type, and nothing is saved then.
    /// </summary>
    public void Sub(MaterialType mat, int count)
    {
        if (materials.ContainsKey(mat))
        {
            if (materials[mat].Cnt > count)
            {
                materials[mat].Cnt -= count;
            }
            else if (materials[mat].Cnt == count)
            {
                materials[mat].Cnt = 0;
                materials.Remove(mat);
            }
            else
            {
                throw new System.Exception(mat + "(이)가 없어요");
            }
        }
        else
        {
            throw new System.Exception(mat + "(이)가 없어요");
        }
        InventoryMng.Instance.Save();
    }

    /// <summary>
    /// Behaves the same as Sub(MaterialType, int), keyed by the material's metadata type.
    /// </summary>
    public void Sub(MaterialInfo material, int count)
    {
        if (materials.ContainsKey(material.Meta.Type))
        {
            if (materials[material.Meta.Type].Cnt > count)
            {
                materials[material.Meta.Type].Cnt -= count;
            }
            else if (materials[material.Meta.Type].Cnt == count)
            {
                materials[material.Meta.Type].Cnt = 0;
                materials.Remove(material.Meta.Type);
            }
            else
            {
                throw new System.Exception(material.Meta.Type + "(이)가 없어요");
            }
        }
        else
        {
            throw new System.Exception(material.Meta.Type + "(이)가 없어요");
        }
        InventoryMng.Instance.Save();
    }

    /// <summary>
    /// Takes one menu out of the basket and deletes the entry at its last unit; it throws if the
    /// menu is absent.
    /// </summary>
    public void Sub(MenuType type)
    {
        if (basket.ContainsKey(type))
        {
            if (basket[type].Cnt > 1)
            {
                basket[type].Cnt--;
            }
            else if (basket[type].Cnt == 1)
            {
                basket[type].Cnt = 0;
                basket.Remove(type);
            }
            else
            {
                throw new System.Exception("바구니에" + type + "(이)가 없어요");
            }
        }
        else
        {
            throw new System.Exception("바구니에" + type + "(이)가 없어요");
        }
        InventoryMng.Instance.Save();
    }

    /// <summary>
    /// Spends berries only when the balance covers them, e.g. 50 minus 80 returns false and leaves
    /// 50. On success it calls BuyMng.Instance.Use with 10000 and then 20000 before storing the new
    /// balance and saving.
    /// </summary>
    public bool Sub(int berry)
    {
        int result = this.berry - berry;
        if (result < 0)
        {
            return false;
        }

        BuyMng.Instance.Use(10000);
        BuyMng.Instance.Use(20000);

        this.berry = result;

        InventoryMng.Instance.Save();

        return true;
    }
    /// <summary>
    /// Returns the number of distinct item types held, not the total quantity.
    /// </summary>
    public int CountItem()
    {
        return items.Count;
    }

    public int CountItem(ItemType type)
    {
        if (!items.ContainsKey(type))
        {
            return 0;
        }
        return items[type].Cnt;
    }
    /// <summary>
    /// Returns the count of the first friend-option item whose friend matches, in dictionary order;
    /// counts of other matching items are not summed.
    /// </summary>
    public int CountItem(FriendType type)
    {
        foreach (ItemType k in items.Keys)
        {
            if (items[k].Meta.Option == ItemOption.friend)
            {
                if (items[k].Meta.Friend == type)
                {
                    return items[k].Cnt;
                }
            }
        }
        return 0;
    }

    public int CountMat(MaterialType type)
    {
        if (!materials.ContainsKey(type))
        {
            return 0;
        }
        return materials[type].Cnt;
    }
    public int CountMenu(MenuType type)
    {
        if (!basket.ContainsKey(type))
        {
            return 0;
        }
        return basket[type].Cnt;
    }
}
