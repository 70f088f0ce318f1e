/// <summary>
/// Two-value enum where Drink is zero and Eat is one.
/// </summary>
public enum EatType
{
    Drink,
    Eat,
}
