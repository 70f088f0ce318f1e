/*
 * Holds a fixed catalogue of ingredients and their unit prices for each of three cafes, built once
 * by Init and read afterwards through lookups by cafe or by ingredient type. Until Init runs,
 * every Get returns null and ForEach does nothing. Some ingredients appear in more than one cafe,
 * always with the same price. The lookup by ingredient type returns the first match it finds, so
 * the Cafe0 entry wins whenever a type exists there. The menu manager prices its dishes through
 * that lookup, which ties its own setup to this one.
 */
using System.Collections.Generic;

public class MaterialMng : Singleton<MaterialMng>
{
    /// <summary>
    /// Keyed by cafe; each list holds one entry per ingredient type for that cafe, in insertion
    /// order.
    /// </summary>
    private Dictionary<CafeType, List<MaterialMeta>> materials = new Dictionary<CafeType, List<MaterialMeta>>();

    public void Init()
    {
        // Any existing entry means the catalogue is already built, so repeated calls return here
        // instead of throwing on the duplicate dictionary Add below.
        if (materials.Count != 0)
            return;

        materials.Add(CafeType.Cafe0, new List<MaterialMeta>());
        materials.Add(CafeType.Cafe1, new List<MaterialMeta>());
        materials.Add(CafeType.Cafe2, new List<MaterialMeta>());

        {
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Bean, 10));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Water, 10));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Milk, 15));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Ice, 15));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Vanilla, 15));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Choco, 10));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.IceCream, 20));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.SweetPotato, 20));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Cream, 20));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Bread, 25));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Cheese, 25));
            materials[CafeType.Cafe0].Add(new MaterialMeta(MaterialType.Strawberry, 25));
        }

        {
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.Bean, 10));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.Water, 10));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.Milk, 15));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.Choco, 10));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.IceCream, 20));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.Cream, 20));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.Bread, 25));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.Cheese, 25));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.Strawberry, 25));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.Orange, 30));
            materials[CafeType.Cafe1].Add(new MaterialMeta(MaterialType.GreenTea, 15));
        }

        {
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Bean, 10));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Water, 10));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Milk, 15));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Choco, 10));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.IceCream, 20));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Cream, 20));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Bread, 25));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Cheese, 25));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Orange, 30));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Muffine, 25));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Grape, 30));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Ade, 15));
            materials[CafeType.Cafe2].Add(new MaterialMeta(MaterialType.Lemon, 30));
        }
    }

    /// <summary>
    /// Returns the stored list itself, so changes a caller makes to it alter the catalogue; an
    /// unknown cafe, or a call before Init, gives null.
    /// </summary>
    public List<MaterialMeta> Get(CafeType type)
    {
        if (materials.ContainsKey(type))
            return materials[type];

        return null;
    }

    /// <summary>
    /// Scans the cafes whose underlying values are 0, 1 and 2, in that order, and returns the first
    /// entry of the type. For example, Orange is listed in Cafe1 and Cafe2 and resolves to the
    /// Cafe1 entry; a type listed in no cafe gives null.
    /// </summary>
    public MaterialMeta Get(MaterialType type)
    {
        for (int i = 0; i < 3; ++i)
        {
            CafeType cafeType = (CafeType)i;

            if (materials.ContainsKey(cafeType))
            {
                MaterialMeta meta = materials[cafeType].Find(m => m.Type == type);
                if (meta != null)
                    return meta;
            }
        }

        return null;
    }

    /// <summary>
    /// Visits the cafe's ingredients in list order; an unknown cafe is skipped silently rather than
    /// throwing.
    /// </summary>
    public void ForEach(CafeType cafeType, System.Action<MaterialMeta> action)
    {
        if (!materials.ContainsKey(cafeType))
            return;

        foreach (var m in materials[cafeType])
        {
            action.Invoke(m);
        }
    }
}
