/// <summary>
/// Immutable material description of type and price, looked up through MaterialMng when Inventory
/// adds a new material.
/// </summary>
[System.Serializable]
public class MaterialMeta
{
    private MaterialType type;
    private int price;

    public MaterialMeta(MaterialType type, int price)
    {
        this.type = type;
        this.price = price;
    }

    public MaterialType Type { get { return type; } }
    public int Price { get { return price; } }
}
