/// <summary>
/// Enum with five options whose values run from zero to four in declaration order.
/// </summary>
public enum BackOption
{
    MapWithout,
    Map,
    Option,
    MapWithAction,
    OnlyAction,
}
