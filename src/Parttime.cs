/// <summary>
/// Has no Tree, so casting to QuestType by number shifts each kind by one.
/// </summary>
public enum Parttime
{
    Babysitter,
    Sandwich,
    Delivery,
    Salon,
}
