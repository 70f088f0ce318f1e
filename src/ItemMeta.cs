/// <summary>
/// Immutable item description: its option, type, owning friend, a count defaulting to 1, and the
/// Status bonus that MyFrd.GiveItem adds to a friend. Inventory.CountItem(FriendType) and ItemUse
/// match items to friends through Option and Friend.
/// </summary>
[System.Serializable]
public class ItemMeta
{
    private ItemOption option;
    private ItemType type;
    private int count;
    private Status status;
    private FriendType friend;

    public ItemMeta(ItemOption option, ItemType type, Status status, FriendType friend, int count = 1)
    {
        this.option = option;
        this.type = type;
        this.count = count;
        this.friend = friend;
        this.status = status;
    }

    public ItemOption Option { get { return option; } }
    public ItemType Type { get { return type; } }
    public int Count { get { return count; } }
    public Status Status { get { return status; } }
    public FriendType Friend { get { return friend; } }
}
