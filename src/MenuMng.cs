/*
 * Builds each cafe's menu of drinks and food once, pricing every item from its ingredient list,
 * and serves lookups and random picks from it. Prices come from CalMenuPrice, which queries
 * MaterialMng for each ingredient, so MaterialMng.Init must run before Init here or the first
 * price lookup dereferences null. Unlike the ingredient manager, most lookups here index the
 * dictionary directly and so throw if Init has not run or the cafe is missing. Random picks filter
 * a cafe's menu by its drink-or-food flag and choose uniformly among the matches.
 */
using System.Collections.Generic;
using System.Linq;

public class MenuMng : Singleton<MenuMng>
{
    /// <summary>
    /// One list per cafe, with items in the order Init adds them; Value hands out this same
    /// dictionary, so outside code sees and can change the live data.
    /// </summary>
    private Dictionary<CafeType, List<MenuMeta>> menus = new Dictionary<CafeType, List<MenuMeta>>();

    public Dictionary<CafeType, List<MenuMeta>> Value => menus;

    /// <summary>
    /// Gathers the cafe's items flagged as drinks into a new list; this needs Init to have run and
    /// the cafe to have at least one drink.
    /// </summary>
    public MenuMeta RandomDrinkPick(CafeType cafeType)
    {
        var candidateList = menus[cafeType].FindAll(m => m.Eat == EatType.Drink);

        // Random.Range with integer bounds excludes the upper bound, so the index runs from 0 to
        // Count - 1; with no candidates it yields 0, and indexing the empty list throws.
        return candidateList[UnityEngine.Random.Range(0, candidateList.Count)];
    }

    /// <summary>
    /// Same as the drink pick but over items flagged as food; each cafe built in Init has at least
    /// one such item, for example four in Cafe0.
    /// </summary>
    public MenuMeta RandomEatPick(CafeType cafeType)
    {
        var candidateList = menus[cafeType].FindAll(m => m.Eat == EatType.Eat);

        return candidateList[UnityEngine.Random.Range(0, candidateList.Count)];
    }

    /// <summary>
    /// Direct indexing, so an unknown cafe throws KeyNotFoundException instead of returning null as
    /// the ingredient manager's version does.
    /// </summary>
    public List<MenuMeta> Get(CafeType type)
    {
        return menus[type];
    }

    /// <summary>
    /// Searches the cafes with underlying values 0, 1 and 2 in turn and returns the first item of
    /// the type, or null if none has it. All three of those cafes must already be in the
    /// dictionary, since a missing key throws.
    /// </summary>
    public MenuMeta Get(MenuType type)
    {
        for (int i = 0; i < 3; ++i)
        {
            CafeType cafeType = (CafeType)i;
            MenuMeta meta = menus[cafeType].Find(m => m.Type == type);
            if (meta != null)
                return meta;
        }

        return null;
    }

    /// <summary>
    /// Unlike the Get overloads, this one tolerates an unknown cafe and simply does nothing.
    /// </summary>
    public void ForEach(CafeType cafeType, System.Action<MenuMeta> action)
    {
        if (!menus.ContainsKey(cafeType))
            return;

        foreach (var m in menus[cafeType])
        {
            action.Invoke(m);
        }
    }

    public void Init()
    {
        // A non-empty dictionary means the menus are already built; returning here keeps a second
        // call from throwing on the duplicate Add of Cafe0.
        if (menus.Count != 0)
            return;

        // Each cafe's list is added before its items, since the blocks below index it by key.
        menus.Add(CafeType.Cafe0, new List<MenuMeta>());

        {
            {
                // Each item's ingredient list is used twice, to compute the price and to be stored
                // in the item. Here Bean 10 + Water 10 + Ice 15 = 35, which falls in the 31 to 50
                // band and becomes 52.
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Water, MaterialType.Ice };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.IcedAmericano0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Water };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.Americano0, CalMenuPrice(materials), materials));
            }
            {
                // A single ingredient still gets the markup: Bean 10 is at most 20, so Espresso0
                // costs 17.
                var materials = new List<MaterialType>() { MaterialType.Bean };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.Espresso0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Water, MaterialType.IceCream};
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.Affogato0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Choco, MaterialType.Milk, MaterialType.Ice };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.IcedCafeMocha0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Milk, MaterialType.Choco };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.CafeMocha0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Milk, MaterialType.Vanilla, MaterialType.Ice };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.IcedVanilla0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Milk, MaterialType.Vanilla };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.Vanilla0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Water, MaterialType.Milk };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.CafeLatte0, CalMenuPrice(materials), materials));
            }

            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Milk, MaterialType.Ice };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.IcedCafeLatte0, CalMenuPrice(materials), materials));
            }

            {
                var materials = new List<MaterialType>() { MaterialType.Water, MaterialType.SweetPotato, MaterialType.Milk };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Drink, MenuType.SweetPotatoLatte0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Choco, MaterialType.Bread, MaterialType.Cream };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Eat, MenuType.ChocoCake0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Cream, MaterialType.Bread, MaterialType.Strawberry };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Eat, MenuType.StrawberryCake0, CalMenuPrice(materials), materials));
            }
            {
                // A sum that lands exactly on a band edge stays in the lower band: Bread 25 +
                // Cheese 25 = 50 gets +17 and costs 67.
                var materials = new List<MaterialType>() { MaterialType.Bread, MaterialType.Cheese };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Eat, MenuType.CheeseCake0, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Cream, MaterialType.Bread };
                menus[CafeType.Cafe0].Add(new MenuMeta(EatType.Eat, MenuType.NormalCake0, CalMenuPrice(materials), materials));
            }
        }

        menus.Add(CafeType.Cafe1, new List<MenuMeta>());
        {
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Water };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.Americano1, CalMenuPrice(materials), materials));
            }
            {
                // Bean 10 + Milk 15 = 25 falls in the 21 to 30 band, so this latte costs 40. The
                // Cafe0 latte, which adds Water, sums to 35 and costs 52.
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Milk };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.CafeLatte1, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Choco, MaterialType.Bread, MaterialType.Cream };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Eat, MenuType.ChocoCake1, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Choco, MaterialType.Milk, MaterialType.Cream };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.ChocoFrappe1, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Water, MaterialType.IceCream };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.CoffeeFloat1, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.GreenTea, MaterialType.Water };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.GreenTea1, CalMenuPrice(materials), materials));
            }

            {
                var materials = new List<MaterialType>() { MaterialType.GreenTea, MaterialType.Milk, MaterialType.Cream};
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.GreenTeaFrappe1, CalMenuPrice(materials), materials));
            }

            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Choco, MaterialType.Cream, MaterialType.Milk};
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.MochaFrappe1, CalMenuPrice(materials), materials));
            }

            {
                var materials = new List<MaterialType>() { MaterialType.Orange, MaterialType.Bread, MaterialType.Cheese };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Eat, MenuType.OrangeCake1, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Water, MaterialType.Orange};
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.OrangeJuice1, CalMenuPrice(materials), materials));
            }
            {
                // Same ingredients as the juice above, so both items get the same price: Water 10
                // + Orange 30 = 40, plus 17, is 57.
                var materials = new List<MaterialType>() { MaterialType.Water, MaterialType.Orange };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.OrangeTea1, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Strawberry, MaterialType.Bread, MaterialType.Cheese };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Eat, MenuType.StrawberryCake1, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Strawberry, MaterialType.Milk};
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Drink, MenuType.StrawberryLatte1, CalMenuPrice(materials), materials));
            }

            {
                var materials = new List<MaterialType>() { MaterialType.Bread, MaterialType.Bean, MaterialType.Cheese };
                menus[CafeType.Cafe1].Add(new MenuMeta(EatType.Eat, MenuType.Tiramisu1, CalMenuPrice(materials), materials));
            }
        }

        menus.Add(CafeType.Cafe2, new List<MenuMeta>());
        {
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Water };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Drink, MenuType.Americano2, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.Milk };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Drink, MenuType.CafeLatte2, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Cheese, MaterialType.Muffine, MaterialType.Cream };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Eat, MenuType.CheeseMuffine2, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Choco, MaterialType.Muffine, MaterialType.Cream };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Eat, MenuType.ChocoMuffin2, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Choco, MaterialType.IceCream, MaterialType.Milk };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Drink, MenuType.ChocoShake2, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bean, MaterialType.IceCream, MaterialType.Milk };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Drink, MenuType.CoffeeShake2, CalMenuPrice(materials), materials));
            }

            {
                // The largest sums reach the top band: Grape 30 + Choco 10 + Cream 20 + Bread 25 =
                // 85, plus 20, is 105.
                var materials = new List<MaterialType>() { MaterialType.Grape, MaterialType.Choco, MaterialType.Cream, MaterialType.Bread};
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Eat, MenuType.GrapeChocoCake2, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Grape, MaterialType.Water };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Drink, MenuType.GrapeTea2, CalMenuPrice(materials), materials));
            }
            {
                // Lemon and Ade exist only in Cafe2's ingredient list, yet CalMenuPrice still
                // finds them because the ingredient lookup searches all cafes; Lemon 30 + Ade 15 =
                // 45 gives 62.
                var materials = new List<MaterialType>() { MaterialType.Lemon, MaterialType.Ade };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Drink, MenuType.LemonAde2, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Lemon, MaterialType.Water};
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Drink, MenuType.LemonTea2, CalMenuPrice(materials), materials));
            }

            {
                var materials = new List<MaterialType>() { MaterialType.Orange, MaterialType.Grape, MaterialType.Ade };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Drink, MenuType.OrangeGrapeAde2, CalMenuPrice(materials), materials));
            }

            {
                var materials = new List<MaterialType>() { MaterialType.Orange, MaterialType.Bean, MaterialType.Milk };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Drink, MenuType.OrangeLatte2, CalMenuPrice(materials), materials));
            }

            {
                var materials = new List<MaterialType>() { MaterialType.Orange, MaterialType.Muffine, MaterialType.Cream };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Eat, MenuType.OrangeMuffin2, CalMenuPrice(materials), materials));
            }
            {
                var materials = new List<MaterialType>() { MaterialType.Bread, MaterialType.Orange, MaterialType.Cheese, MaterialType.Cream };
                menus[CafeType.Cafe2].Add(new MenuMeta(EatType.Eat, MenuType.OrangeCheeseCake2, CalMenuPrice(materials), materials));
            }
        }
    }

    /// <summary>
    /// Adds each ingredient's unit price from MaterialMng, then a fixed markup chosen by the total.
    /// A repeated ingredient is counted once per occurrence, and an empty list sums to 0 and still
    /// costs 7.
    /// </summary>
    public int CalMenuPrice(List<MaterialType> materials)
    {
        int price = 0;
        foreach (var material in materials)
        {
            // Returns null if MaterialMng.Init has not run or no cafe lists the type, and the next
            // line then throws.
            var meta = Singleton<MaterialMng>.Instance.Get(material);
            price += meta.Price;
        }

        // Bands are inclusive at the top: up to 20 adds 7, 21 to 30 adds 15, 31 to 50 adds 17, and
        // above 50 adds 20. So a sum of 20 gives 27, while 21 gives 36.
        if (price <= 20)
            price += 7;
        else if (price <= 30)
            price += 15;
        else if (price <= 50)
            price += 17;
        else
            price += 20;

        return price;
    }
}
