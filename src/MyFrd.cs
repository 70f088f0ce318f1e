/*
 * Stores the player's befriended characters, one Friend per FriendType, and saves through MyFrdMng
 * when a friend is added or given an item. Lookups return null for absent or null types, while
 * GiveItem throws for a character not held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class MyFrd : VersionSave
{
    private Dictionary<FriendType, Friend> frds = new Dictionary<FriendType, Friend>();

    /// <summary>
    /// Does not save; the removal persists only once a later save runs.
    /// </summary>
    public void Remove(FriendType type)
    {
        if (frds.ContainsKey(type))
        {
            frds.Remove(type);
        }
    }

    /// <summary>
    /// Picks a uniform random key; Unity's integer Random.Range excludes its upper bound, so the
    /// index stays inside the key array.
    /// </summary>
    public Friend GetByRandom()
    {
        if (frds.Count == 0)
        {
            return null;
        }

        FriendType[] keys = frds.Keys.ToArray();
        int rnd = UnityEngine.Random.Range(0, keys.Count());
        return Get(keys[rnd]);
    }

    public FriendType? GetTypeByRandom()
    {
        if (frds.Count == 0)
        {
            return null;
        }

        FriendType[] keys = frds.Keys.ToArray();
        int rnd = UnityEngine.Random.Range(0, keys.Count());
        return keys[rnd];
    }

    /// <summary>
    /// Accepts a nullable type, so the result of GetTypeByRandom can be passed straight in.
    /// </summary>
    public Friend Get(FriendType? type)
    {
        if (type == null)
        {
            return null;
        }

        if (!frds.ContainsKey((FriendType)type))
        {
            return null;
        }
        return frds[(FriendType)type];
    }

    public void ForEach(Action<FriendType, Friend> action)
    {
        foreach (FriendType type in frds.Keys)
        {
            action.Invoke(type, frds[type]);
        }
    }

    /// <summary>
    /// A friend whose type is already present is ignored, and no save happens in that case.
    /// </summary>
    public void Add(Friend friend)
    {
        if (frds.ContainsKey(friend.Type))
        {
            return;
        }

        frds.Add(friend.Type, friend);

        MyFrdMng.Instance.Save();
    }

    public int Count()
    {
        return frds.Count;
    }

    /// <summary>
    /// Adds the item's Status bonus to the friend's status through Status.Add, which caps each stat
    /// at 100.
    /// </summary>
    public void GiveItem(FriendType type, ItemInfo item)
    {
        if (frds.ContainsKey(type))
        {
            frds[type].Status.Add(item.Meta.Status);
        }
        else
        {
            throw new Exception("you don't have char " + type);
        }
        MyFrdMng.Instance.Save();
    }

    public bool Has(FriendType type)
    {
        if (frds.ContainsKey(type))
        {
            return true;
        }
        return false;
    }
}
