/// <summary>
/// Four-value enum whose members take the values zero through three.
/// </summary>
public enum EmployeeType
{
    A,
    B,
    C,
    D,
}
