/*
 * Immutable menu description of eat type, menu type, price and the list of material types it uses;
 * MenuInfo wraps it with a basket count.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class MenuMeta
{
    private EatType eat;
    private MenuType type;
    private int price;
    private List<MaterialType> materials;

    public MenuMeta(EatType eat, MenuType type, int price, List<MaterialType> materials)
    {
        this.eat = eat;
        this.type = type;
        this.price = price;
        // The list reference is stored as passed, so later changes made by the caller show through
        // Materials and ForEach.
        this.materials = materials;
    }

    public EatType Eat { get { return eat; } }
    public MenuType Type { get { return type; } }
    public int Price { get { return price; } }
    public List<MaterialType> Materials { get { return materials; } }

    public void ForEach(Action<MaterialType> action)
    {
        foreach (MaterialType type in materials)
        {
            action.Invoke(type);
        }
    }
}
