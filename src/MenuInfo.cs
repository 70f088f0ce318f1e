/*
 * Pairs a MenuMeta with the number of that menu held in the basket.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MenuInfo
{
    private MenuMeta meta;
    private int cnt;

    public MenuInfo(MenuMeta meta, int cnt)
    {
        this.meta = meta;
        this.cnt = cnt;
    }

    public MenuMeta Meta { get { return meta; } }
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


    /// <summary>
    /// Visits each material type in the menu's list in order, repeating a type as often as it is
    /// listed.
    /// </summary>
    public void ForEach(Action<MaterialType> action)
    {
        foreach (MaterialType type in meta.Materials)
        {
            action.Invoke(type);
        }
    }

}
