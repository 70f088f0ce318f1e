/*
 * Serializable save record mapping integer keys to integer purchase counts; it starts as an empty
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BuyInfo : VersionSave
{
    public Dictionary<int, int> BuyCnt
    {
        get => buyCnt;
        set => buyCnt = value;
    }

    private Dictionary<int, int> buyCnt = new Dictionary<int, int>();
}
