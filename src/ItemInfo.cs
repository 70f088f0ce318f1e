/*
 * Pairs an ItemMeta with a mutable held count; Inventory adjusts Cnt and drops the entry when it
 * reaches zero.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ItemInfo
{
    private ItemMeta meta;
    private int cnt;

    public ItemInfo(ItemMeta meta, int cnt)
    {
        this.meta = meta;
        this.cnt = cnt;
    }

    public ItemMeta Meta { get { return meta; } }
    public int Cnt
    {
        get
        {
            return cnt;
        }
        set
        {
            cnt = value;
        }
    }
}
