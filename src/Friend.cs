/*
 * Holds one befriended character's status, story stage and a story-by-slot quest grid, and saves
 * through MyFrdMng after each change. Story indexes the first dimension of the quest grid, so
 * quest lookups follow the current stage until Story passes 3.
 */
using UnityEngine;

[System.Serializable]
public class Friend
{
    private FriendType type;
    private readonly string name;
    private Status status;
    private readonly Quest[,] quest;
    private int story;

    public Status Status { get { return status; } set { status = value; } }

    public string Name { get { return name; } }

    public Quest[,] Quest { get { return quest; } }

    public FriendType Type { get { return type; } set { type = value; } }
    public int Story { get { return story; } set { story = value; } }

    public Friend(FriendType type, string name, Status status, Quest[,] quest, int story = 0)
    {
        Type = type;
        this.name = name;
        Status = status;
        this.quest = quest;
        Story = story;
    }

    /// <summary>
    /// Adds a signed amount and clamps the result to 0..100, e.g. 90 + 30 gives 100 and 10 - 25
    /// gives 0.
    /// </summary>
    public void AddHappiness(int happiness)
    {
        Status.happiness += happiness;
        if (this.Status.happiness > 100)
        {
            Status.happiness = 100;
        }
        Status.happiness = this.Status.happiness < 0 ? 0 : this.Status.happiness;

        MyFrdMng.Instance.Save();
    }

    /// <summary>
    /// Applies the same 0..100 clamp as AddHappiness to the float friendship value.
    /// </summary>
    public void AddFriendship(float friendship)
    {
        Status.friendship += friendship;
        if (this.Status.friendship > 100)
        {
            Status.friendship = 100;
        }
        Status.friendship = this.Status.friendship < 0 ? 0 : this.Status.friendship;

        MyFrdMng.Instance.Save();
    }

    /// <summary>
    /// Advances at most to stage 4. The save runs before the reward is passed to the inventory's
    /// Add(int), which is 200 on reaching stage 3 and 100 for every other step.
    /// </summary>
    public void StoryUpgrade()
    {
        if (Story < 4)
        {
            Story++;
            MyFrdMng.Instance.Save();
            if (Story == 3) InventoryMng.Instance.Value.Add(200);
            else InventoryMng.Instance.Value.Add(100);
        }
    }

    /// <summary>
    /// Counts one completion on slot idx of the current story row; Story and idx must both lie
    /// inside the grid bounds.
    /// </summary>
    public void QuestDone(int idx)
    {
        quest[Story, idx].done++;
        MyFrdMng.Instance.Save();
    }

    /// <summary>
    /// Returns the slot 0 to 2 in the current story row whose quest has type t, or -1 when none
    /// matches or Story is above 3. Slot 0 is read without a null check, so it must be filled for
    /// every stage reached.
    /// </summary>
    public int IsQuest(QuestType t)
    {
        if (Story > 3) return -1;

        if (quest[Story, 0].type == t) return 0;
        else if (quest[Story, 1] != null && quest[Story, 1].type == t) return 1;
        else if (quest[Story, 2] != null && quest[Story, 2].type == t) return 2;

        return -1;
    }
}
