/// <summary>
/// Three cafe kinds, numbered zero to two in declaration order.
/// </summary>
public enum CafeType
{
    Cafe0,
    Cafe1,
    Cafe2,
}
