/// <summary>
/// Serializable employee record of type, level and price; Store keys employees by the type field.
/// </summary>
[System.Serializable]
public class EmployeeInfo
{
    public EmployeeType type;
    public int level;
    public int price;
    public EmployeeInfo(EmployeeType type, int level, int price)
    {
        this.type = type;
        this.level = level;
        this.price = price;
    }
}
