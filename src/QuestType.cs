/// <summary>
/// Tree is 0, so each part-time kind is one above its Parttime value.
/// </summary>
public enum QuestType
{
    Tree,
    Babysitter,
    Sandwich,
    Delivery,
    Salon,
}
