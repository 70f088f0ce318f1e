/// <summary>
/// Two lowercase options, with friend as zero and stat as one.
/// </summary>
public enum ItemOption
{
    friend,
    stat,
}
