/*
 * Builds a fixed table of three Cafe records on the first Init call, then serves it through Value
 * or through a lookup that returns the first record with a matching CafeType.
 */
using System.Collections.Generic;
using UnityEngine;

public class CafeDataMng : Singleton<CafeDataMng>
{
    List<Cafe> cafes = new List<Cafe>();
    public List<Cafe> Value { get => cafes; }

    public Cafe GetCafeInfo(CafeType type)
    {
        return cafes.Find(m => m.type == type);
    }

    public void Init()
    {
        // Any existing entry makes Init return at once, so calling it again never adds the three
        // cafes twice.
        if (cafes.Count != 0)
            return;

        cafes.Add(new Cafe(CafeType.Cafe0, 0, 5, 2, new UpgradeInfo(0,2)));
        cafes.Add(new Cafe(CafeType.Cafe1, 10000, 5, 2, new UpgradeInfo(0,2)));
        cafes.Add(new Cafe(CafeType.Cafe2, 40000, 5, 2, new UpgradeInfo(0,2)));
    }
}
