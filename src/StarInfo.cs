/*
 * Tracks the store's star rank: its level, a limit, the characters allowed at this rank and the
 * progress toward the condition that unlocks the next rank. Rank data comes from
 * StarMng.Instance.Info, indexed by level, and every change saves through StoreMng.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StarInfo : VersionSave
{
    private StarType type;
    private int limit; // 한도
    private List<FriendType> chars; // 종류
    private int condition; // 조건
    private int done; //완료

    public int Limit { get { return limit; } }
    public int Level { get { return (int)type; } }

    /// <summary>
    /// Starts at the first rank by copying StarMng's entry 0; the chars list is shared with that
    /// entry.
    /// </summary>
    public StarInfo()
    {
        var other = StarMng.Instance.Info[0];
        this.type = other.type;
        this.limit = other.limit;
        this.chars = other.chars;
        this.condition = other.condition;
        this.done = other.done;
    }

    public StarInfo(StarType type, int limit, List<FriendType> chars, int condition, int done = 0)
    {
        this.type = type;
        this.limit = limit;
        this.chars = chars;
        this.condition = condition;
        this.done = done;
    }

    /// <summary>
    /// Caps the displayed goal at 30, e.g. done 5 with condition 50 reads 5/30.
    /// </summary>
    public string StatusText()
    {
        int condition = Mathf.Min(this.condition, 30);
        return done + "/" + condition;
    }

    public int CharCnt()
    {
        return chars.Count;
    }

    public FriendType CharAt(int idx)
    {
        return chars[idx];
    }

    public bool IsAvailable(FriendType type)
    {
        return chars.Contains(type);
    }

    /// <summary>
    /// Replaces every field, including done, with the given rank's values and shares its chars
    /// list.
    /// </summary>
    public void StarSet(StarInfo star)
    {
        this.type = star.type;
        this.limit = star.limit;
        this.chars = star.chars;
        this.condition = star.condition;
        this.done = star.done;

        StoreMng.Instance.Save();
    }

    /// <summary>
    /// Moves to the next rank's data but keeps the current done count, which StarSet would
    /// otherwise overwrite; StarMng.Info must hold an entry for level + 1.
    /// </summary>
    public void UpgradeLevel()
    {
        int beforeDone = this.done;
        StarSet(StarMng.Instance.Info[(int)(this.type + 1)]);
        this.done = beforeDone;
    }

    /// <summary>
    /// Counts one completion; at exactly the goal and below the last level, 6, moves up a rank and
    /// returns true.
    /// </summary>
    public bool AddDone()
    {
        done++;
        // The test is equality, so progress past the goal never triggers again; at level 6 the
        // count keeps rising without an upgrade.
        if (condition == done)
        {
            if (Level < 6)
            {
                UpgradeLevel();
                StoreMng.Instance.Save();
                return true;
            }
        }
        StoreMng.Instance.Save();
        return false;
    }

    public void ForEach(Action<FriendType> action)
    {
        foreach (FriendType type in chars)
        {
            action.Invoke(type);
        }
    }
}
