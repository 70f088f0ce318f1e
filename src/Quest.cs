/*
 * Serializable quest holding a type, the required number of times and the completions counted so
 * far; Friend.QuestDone increments done.
 */
using UnityEngine;

[System.Serializable]
public class Quest
{
    public QuestType type;
    public int times;
    public int done;

    public Quest(QuestType type, int times, int done = 0)
    {
        this.type = type;
        this.times = times;
        this.done = done;
    }
}
