/// <summary>
/// Eighteen material kinds numbered zero to seventeen; inserting a member shifts every later value.
/// </summary>
public enum MaterialType
{
    Bean,
    Water,
    Ice,
    Milk,
    Choco,
    IceCream,
    Vanilla,
    SweetPotato,
    Cream,
    Bread,
    Cheese,
    Strawberry,
    GreenTea,
    Orange,
    Muffine,
    Grape,
    Ade,
    Lemon,
}
