/*
 * Tracks an upgrade count between 0 and max, with Level shown one higher; by default max is 2,
 * giving levels 1 to 3.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeInfo
{
    private int count;
    private readonly int max;

    public int Count { get { return count; } }
    public int Max { get { return max; } }

    public int Level { get { return count + 1; } }

    public UpgradeInfo(int count = 0, int max = 2)
    {
        this.count = count;
        this.max = max;
    }

    /// <summary>
    /// Returns false without change at max, e.g. count 2 with max 2 stays at level 3.
    /// </summary>
    public bool Upgrade()
    {
        if (count >= max)
        {
            return false;
        }
        count++;
        return true;
    }

    /// <summary>
    /// Returns false at 0, so the count never drops below zero.
    /// </summary>
    public bool DownGrade()
    {
        if (count <= 0)
        {
            return false;
        }
        count--;
        return true;
    }
}
