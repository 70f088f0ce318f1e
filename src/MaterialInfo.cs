/*
 * Pairs a MaterialMeta with a mutable held count; Inventory creates it on first add and removes it
 * when Sub brings Cnt to zero.
 */
using UnityEngine;

[System.Serializable]
public class MaterialInfo
{
    private MaterialMeta meta;
    private int cnt;

    public MaterialInfo(MaterialMeta meta, int cnt)
    {
        this.meta = meta;
        this.cnt = cnt;
    }

    public MaterialMeta Meta { get { return meta; } }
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
