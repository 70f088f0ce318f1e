/*
 * Builds a fixed in-memory catalogue of item definitions, one friend item and five stat items for
 * each of thirty animal types, and answers lookups and random draws against it. Init fills the
 * lists and must run before any query, because Get, RandomCharItem and RandomStatItem only search
 * those lists. RandomCharItem uses the friend collection in MyFrdMng and the character roster in
 * StoreMng to prefer an animal not yet in that collection, then maps it to its friend item.
 * RandomStatItem takes a friend type from the caller, or from a random draw in MyFrdMng, and picks
 * evenly among that type's stat items.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds three lists that only Init writes to. charItems and statItems are filled first, then both
/// are copied into items in that order, so items ends up with the 30 friend entries followed by the
/// 150 stat entries.
/// </summary>
public class ItemMng : Singleton<ItemMng>
{
    /// <summary>
    /// Hands out the live items list itself, not a copy. Anything a caller adds or removes through
    /// it changes what Get sees. It also changes the Init guard, since that guard tests
    /// items.Count.
    /// </summary>
    public List<ItemMeta> Value { get { return items; } }

    // 아이템 타입에 해당하는 Data 받아오기
    public ItemMeta Get(ItemType type)
    {
        // List.Find returns the first entry whose Type matches, scanning friend entries before
        // stat entries. Each ItemType appears once in the data Init adds, so at most one entry can
        // match. If nothing matches, or Init has not run yet, Find returns default(ItemMeta).
        return items.Find(i => i.Type == type);
    }

    // 동물 랜덤 획득 (어벤져 목록에 없는 동물만 획득) ( 친구 정렬 소유하고 있지 않은 동물이 없을 경우 랜덤 0)
    public ItemMeta RandomCharItem()
    {
        // True when the number of friends in MyFrdMng equals the size of the StoreMng character
        // roster. In that case the search below is skipped and the first random pick is kept even
        // if that animal is already owned.
        bool IsMyFrdFull = (MyFrdMng.Instance.Value.Count() == StoreMng.Instance.Value.Star.CharCnt());

        // Unity's integer Random.Range excludes the upper bound, so the start index is in 0 to
        // CharCnt-1. For example, with CharCnt 30 the start is 0 to 29.
        int randCharIndex = Random.Range(0, StoreMng.Instance.Value.Star.CharCnt());
        FriendType charFrdType = StoreMng.Instance.Value.Star.CharAt(randCharIndex);
        // Walks forward from the random start until it reaches a roster animal that MyFrdMng does
        // not hold, wrapping at the end of the roster. The result is the first unowned animal at
        // or after the start, not an evenly random unowned one. For example, with CharCnt 5, start
        // 3, and animals 3 and 4 both owned, the index goes 3, 4, then wraps to 0, and 0 is
        // returned if it is unowned. Animals that sit just after a run of owned ones are therefore
        // more likely to be chosen.
        while (!IsMyFrdFull && MyFrdMng.Instance.Value.Has(charFrdType))
        {
            randCharIndex++;
            // Wraps the index to 0 once it passes the last roster slot, so CharAt is only called
            // with indices from 0 to CharCnt-1.
            if (randCharIndex == StoreMng.Instance.Value.Star.CharCnt()) randCharIndex = 0;
            charFrdType = StoreMng.Instance.Value.Star.CharAt(randCharIndex);
        }

        // Maps the chosen FriendType to its friend item. Init adds exactly one friend entry per
        // FriendType, so this finds that entry. If the roster returns a type that is not among the
        // thirty entries, or Init has not run, the result is default(ItemMeta).
        return charItems.Find(i => i.Friend == charFrdType);
    }

    // 스텟 아이템 중 랜덤 획득
    public ItemMeta RandomStatItem()
    {
        // GetTypeByRandom returns a nullable FriendType. When it gives null, the null-coalescing
        // falls back to the enum's underlying value 0, and the stat draw then runs for whichever
        // FriendType member has value 0.
        FriendType type = MyFrdMng.Instance.Value.GetTypeByRandom() ?? 0;
        // Hands the chosen type to the overload below, so both entry points share the same even
        // pick within that type's five stat items.
        return RandomStatItem(type);
    }

    // 해당 타입의 스텟 아이템 중 랜덤 획득
    public ItemMeta RandomStatItem(FriendType type)
    {
        // 해당 타입의 스텟 아이템 리스트를 얻는다. 이 중에 랜덤으로 하나를 리턴한다.
        var list = statItems.FindAll(i => i.Friend == type);
        // FindAll returns a new list in the order Init added the entries, so for any type Init
        // covers the list holds five items and randIndex is 0 to 4. Picks are by position, so a
        // Status listed twice counts twice. For example, Deer has (1, 2, 0, 0) at both deer00 and
        // deer02, so that bonus comes out 2 times in 5.
        int randIndex = Random.Range(0, list.Count);
        // If the type has no stat items, or Init has not run, list.Count is 0 and Random.Range(0,
        // 0) returns 0. Indexing an empty list at 0 then throws ArgumentOutOfRangeException.
        return list[randIndex];
    }

    // 스텟 아이템 목록 초기화
    public void Init()
    {
        // Guard so the catalogue is built only once. It tests items, which is filled last, so
        // repeat calls after a finished Init return at once instead of appending duplicate entries
        // to all three lists.
        if (items.Count != 0) return;

        // Char

        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Bear, new Status(1, 1, 1, 1, 5, 0), FriendType.Bear, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Cat, new Status(1, 1, 1, 1, 5, 0), FriendType.Cat, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Cat2, new Status(1, 1, 1, 1, 5, 0), FriendType.Cat2, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Cat3, new Status(1, 1, 1, 1, 5, 0), FriendType.Cat3, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Cat4, new Status(1, 1, 1, 1, 5, 0), FriendType.Cat4, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Deer, new Status(1, 1, 1, 1, 5, 0), FriendType.Deer, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Desertfox, new Status(1, 1, 1, 1, 5, 0), FriendType.Desertfox, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Dog, new Status(1, 1, 1, 1, 5, 0), FriendType.Dog, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Dog2, new Status(1, 1, 1, 1, 5, 0), FriendType.Dog2, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Dog3, new Status(1, 1, 1, 1, 5, 0), FriendType.Dog3, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Dog4, new Status(1, 1, 1, 1, 5, 0), FriendType.Dog4, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Dog5, new Status(1, 1, 1, 1, 5, 0), FriendType.Dog5, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Dog6, new Status(1, 1, 1, 1, 5, 0), FriendType.Dog6, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Fox, new Status(1, 1, 1, 1, 5, 0), FriendType.Fox, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Giraffe, new Status(1, 1, 1, 1, 5, 0), FriendType.Giraffe, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Goat, new Status(1, 1, 1, 1, 5, 0), FriendType.Goat, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Guinea, new Status(1, 1, 1, 1, 5, 0), FriendType.Guinea, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Kangaroo, new Status(1, 1, 1, 1, 5, 0), FriendType.Kangaroo, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Lesser, new Status(1, 1, 1, 1, 5, 0), FriendType.Lesser, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Lion, new Status(1, 1, 1, 1, 5, 0), FriendType.Lion, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Meerkats, new Status(1, 1, 1, 1, 5, 0), FriendType.Meerkats, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Mouse, new Status(1, 1, 1, 1, 5, 0), FriendType.Mouse, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Panda, new Status(1, 1, 1, 1, 5, 0), FriendType.Panda, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Quark, new Status(1, 1, 1, 1, 5, 0), FriendType.Quark, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Rabbit, new Status(1, 1, 1, 1, 5, 0), FriendType.Rabbit, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Rabbit2, new Status(1, 1, 1, 1, 5, 0), FriendType.Rabbit2, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Raccoon, new Status(1, 1, 1, 1, 5, 0), FriendType.Raccoon, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Sheep, new Status(1, 1, 1, 1, 5, 0), FriendType.Sheep, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Sheep2, new Status(1, 1, 1, 1, 5, 0), FriendType.Sheep2, 1));
        charItems.Add(new ItemMeta(ItemOption.friend, ItemType.Squirrel, new Status(1, 1, 1, 1, 5, 0), FriendType.Squirrel, 1));

        // Stat

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.bear00, new Status(0, 0, 1, 1), FriendType.Bear, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.bear01, new Status(0, 1, 2, 0), FriendType.Bear, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.bear02, new Status(1, 0, 0, 2), FriendType.Bear, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.bear03, new Status(1, 0, 0, 1), FriendType.Bear, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.bear04, new Status(0, 1, 1, 0), FriendType.Bear, 1));

        // The Cat group follows the same pattern. The filter in RandomStatItem groups entries by
        // the FriendType argument, so an entry only joins a group through that argument, wherever
        // it sits in this list.
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat00, new Status(1, 0, 1, 0), FriendType.Cat, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat01, new Status(1, 1, 0, 0), FriendType.Cat, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat02, new Status(0, 0, 1, 1), FriendType.Cat, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat03, new Status(2, 1, 0, 0), FriendType.Cat, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat04, new Status(0, 0, 2, 1), FriendType.Cat, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat20, new Status(1, 1, 0, 0), FriendType.Cat2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat21, new Status(2, 0, 1, 0), FriendType.Cat2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat22, new Status(0, 2, 0, 1), FriendType.Cat2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat23, new Status(1, 0, 1, 0), FriendType.Cat2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat24, new Status(0, 1, 0, 1), FriendType.Cat2, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat30, new Status(0, 1, 0, 1), FriendType.Cat3, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat31, new Status(1, 1, 0, 0), FriendType.Cat3, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat32, new Status(0, 0, 1, 1), FriendType.Cat3, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat33, new Status(1, 2, 0, 0), FriendType.Cat3, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat34, new Status(0, 0, 1, 2), FriendType.Cat3, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat40, new Status(2, 0, 1, 0), FriendType.Cat4, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat41, new Status(0, 1, 0, 2), FriendType.Cat4, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat42, new Status(1, 0, 1, 0), FriendType.Cat4, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat43, new Status(0, 1, 0, 1), FriendType.Cat4, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.cat44, new Status(1, 0, 0, 1), FriendType.Cat4, 1));

        // deer00 and deer02 carry the same Status values, as do desertfox00 and desertfox02
        // further down. Both are still separate ItemType entries that Get can look up by type.
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.deer00, new Status(1, 2, 0, 0), FriendType.Deer, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.deer01, new Status(0, 0, 2, 1), FriendType.Deer, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.deer02, new Status(1, 2, 0, 0), FriendType.Deer, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.deer03, new Status(0, 0, 1, 1), FriendType.Deer, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.deer04, new Status(0, 1, 1, 0), FriendType.Deer, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.desertfox00, new Status(1, 2, 0, 0), FriendType.Desertfox, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.desertfox01, new Status(0, 0, 2, 1), FriendType.Desertfox, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.desertfox02, new Status(1, 2, 0, 0), FriendType.Desertfox, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.desertfox03, new Status(0, 0, 1, 1), FriendType.Desertfox, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.desertfox04, new Status(0, 1, 1, 0), FriendType.Desertfox, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog00, new Status(1, 0, 2, 0), FriendType.Dog, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog01, new Status(0, 2, 0, 1), FriendType.Dog, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog02, new Status(1, 0, 1, 0), FriendType.Dog, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog03, new Status(0, 1, 0, 1), FriendType.Dog, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog04, new Status(0, 1, 1, 0), FriendType.Dog, 1));

        // The Dog2, Dog3, Dog4, Dog5 and Dog6 groups each use their own FriendType member. Each
        // therefore forms its own pool of five in RandomStatItem, separate from the plain Dog
        // group above.
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog20, new Status(2, 1, 0, 0), FriendType.Dog2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog21, new Status(0, 0, 2, 1), FriendType.Dog2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog22, new Status(1, 1, 0, 0), FriendType.Dog2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog23, new Status(0, 0, 1, 1), FriendType.Dog2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog24, new Status(1, 0, 1, 0), FriendType.Dog2, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog30, new Status(1, 0, 0, 1), FriendType.Dog3, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog31, new Status(2, 1, 0, 0), FriendType.Dog3, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog32, new Status(0, 0, 1, 2), FriendType.Dog3, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog33, new Status(1, 1, 0, 0), FriendType.Dog3, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog34, new Status(0, 0, 1, 1), FriendType.Dog3, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog40, new Status(2, 1, 0, 0), FriendType.Dog4, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog41, new Status(0, 0, 2, 1), FriendType.Dog4, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog42, new Status(1, 1, 0, 0), FriendType.Dog4, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog43, new Status(0, 0, 1, 1), FriendType.Dog4, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog44, new Status(1, 0, 1, 0), FriendType.Dog4, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog50, new Status(0, 0, 1, 1), FriendType.Dog5, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog51, new Status(0, 1, 2, 0), FriendType.Dog5, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog52, new Status(1, 0, 0, 2), FriendType.Dog5, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog53, new Status(1, 0, 0, 1), FriendType.Dog5, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog54, new Status(0, 1, 1, 0), FriendType.Dog5, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog60, new Status(1, 2, 0, 0), FriendType.Dog6, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog61, new Status(0, 0, 1, 2), FriendType.Dog6, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog62, new Status(1, 1, 0, 0), FriendType.Dog6, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog63, new Status(0, 0, 1, 1), FriendType.Dog6, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.dog64, new Status(0, 1, 1, 0), FriendType.Dog6, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.fox00, new Status(2, 1, 0, 0), FriendType.Fox, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.fox01, new Status(0, 0, 2, 1), FriendType.Fox, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.fox02, new Status(1, 1, 0, 0), FriendType.Fox, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.fox03, new Status(0, 0, 1, 1), FriendType.Fox, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.fox04, new Status(1, 0, 1, 0), FriendType.Fox, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.giraffe00, new Status(1, 0, 2, 0), FriendType.Giraffe, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.giraffe01, new Status(0, 2, 0, 1), FriendType.Giraffe, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.giraffe02, new Status(1, 0, 1, 0), FriendType.Giraffe, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.giraffe03, new Status(0, 1, 0, 1), FriendType.Giraffe, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.giraffe04, new Status(0, 1, 1, 0), FriendType.Giraffe, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.goat00, new Status(1, 2, 0, 0), FriendType.Goat, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.goat01, new Status(0, 0, 1, 2), FriendType.Goat, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.goat02, new Status(1, 1, 0, 0), FriendType.Goat, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.goat03, new Status(0, 0, 1, 1), FriendType.Goat, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.goat04, new Status(0, 1, 1, 0), FriendType.Goat, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.guinea00, new Status(1, 1, 0, 0), FriendType.Guinea, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.guinea01, new Status(1, 0, 1, 0), FriendType.Guinea, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.guinea02, new Status(0, 1, 0, 1), FriendType.Guinea, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.guinea03, new Status(2, 0, 1, 0), FriendType.Guinea, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.guinea04, new Status(0, 2, 0, 1), FriendType.Guinea, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.kangaroo00, new Status(2, 0, 1, 0), FriendType.Kangaroo, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.kangaroo01, new Status(0, 1, 0, 2), FriendType.Kangaroo, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.kangaroo02, new Status(1, 0, 1, 0), FriendType.Kangaroo, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.kangaroo03, new Status(0, 1, 0, 1), FriendType.Kangaroo, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.kangaroo04, new Status(1, 0, 0, 1), FriendType.Kangaroo, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lesser00, new Status(2, 0, 1, 0), FriendType.Lesser, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lesser01, new Status(0, 1, 0, 2), FriendType.Lesser, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lesser02, new Status(1, 0, 1, 0), FriendType.Lesser, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lesser03, new Status(0, 1, 0, 1), FriendType.Lesser, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lesser04, new Status(1, 0, 0, 1), FriendType.Lesser, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lion00, new Status(0, 1, 2, 0), FriendType.Lion, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lion01, new Status(2, 0, 0, 1), FriendType.Lion, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lion02, new Status(1, 0, 0, 1), FriendType.Lion, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lion03, new Status(0, 1, 1, 0), FriendType.Lion, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.lion04, new Status(1, 0, 1, 0), FriendType.Lion, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.meerkats00, new Status(1, 0, 2, 0), FriendType.Meerkats, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.meerkats01, new Status(0, 2, 0, 1), FriendType.Meerkats, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.meerkats02, new Status(1, 0, 1, 0), FriendType.Meerkats, 1));
        // meerkats03 and meerkats04 share the Status (0, 1, 0, 1), so a Meerkats stat draw returns
        // that bonus with probability 2 in 5.
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.meerkats03, new Status(0, 1, 0, 1), FriendType.Meerkats, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.meerkats04, new Status(0, 1, 0, 1), FriendType.Meerkats, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.mouse00, new Status(2, 1, 0, 0), FriendType.Mouse, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.mouse01, new Status(0, 0, 2, 1), FriendType.Mouse, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.mouse02, new Status(1, 1, 0, 0), FriendType.Mouse, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.mouse03, new Status(0, 0, 1, 1), FriendType.Mouse, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.mouse04, new Status(1, 0, 1, 0), FriendType.Mouse, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.panda00, new Status(0, 0, 1, 1), FriendType.Panda, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.panda01, new Status(0, 1, 2, 0), FriendType.Panda, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.panda02, new Status(1, 0, 0, 2), FriendType.Panda, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.panda03, new Status(1, 0, 0, 1), FriendType.Panda, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.panda04, new Status(0, 1, 1, 0), FriendType.Panda, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.quark00, new Status(1, 2, 0, 0), FriendType.Quark, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.quark01, new Status(0, 0, 1, 2), FriendType.Quark, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.quark02, new Status(1, 1, 0, 0), FriendType.Quark, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.quark03, new Status(0, 0, 1, 1), FriendType.Quark, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.quark04, new Status(0, 1, 0, 1), FriendType.Quark, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit00, new Status(2, 1, 0, 0), FriendType.Rabbit, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit01, new Status(0, 0, 1, 2), FriendType.Rabbit, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit02, new Status(1, 1, 0, 0), FriendType.Rabbit, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit03, new Status(0, 0, 1, 1), FriendType.Rabbit, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit04, new Status(1, 0, 0, 1), FriendType.Rabbit, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit20, new Status(1, 1, 0, 0), FriendType.Rabbit2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit21, new Status(1, 0, 1, 0), FriendType.Rabbit2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit22, new Status(0, 1, 0, 1), FriendType.Rabbit2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit23, new Status(2, 0, 1, 0), FriendType.Rabbit2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.rabbit24, new Status(0, 2, 0, 1), FriendType.Rabbit2, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.raccoon00, new Status(1, 0, 2, 0), FriendType.Raccoon, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.raccoon01, new Status(0, 2, 0, 1), FriendType.Raccoon, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.raccoon02, new Status(1, 0, 1, 0), FriendType.Raccoon, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.raccoon03, new Status(0, 1, 0, 1), FriendType.Raccoon, 1));
        // raccoon03 and raccoon04 share the Status (0, 1, 0, 1), giving that bonus two of the five
        // Raccoon slots in a random draw.
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.raccoon04, new Status(0, 1, 0, 1), FriendType.Raccoon, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep00, new Status(1, 2, 0, 0), FriendType.Sheep, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep01, new Status(0, 0, 1, 2), FriendType.Sheep, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep02, new Status(1, 1, 0, 0), FriendType.Sheep, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep03, new Status(0, 0, 1, 1), FriendType.Sheep, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep04, new Status(0, 1, 0, 1), FriendType.Sheep, 1));

        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep20, new Status(2, 1, 0, 0), FriendType.Sheep2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep21, new Status(0, 0, 2, 1), FriendType.Sheep2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep22, new Status(1, 1, 0, 0), FriendType.Sheep2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep23, new Status(0, 0, 1, 1), FriendType.Sheep2, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.sheep24, new Status(1, 0, 1, 0), FriendType.Sheep2, 1));

        // The Squirrel group closes the stat data. Counting five per animal across all thirty
        // friend types gives 150 stat entries.
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.squirrel00, new Status(2, 0, 1, 0), FriendType.Squirrel, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.squirrel01, new Status(0, 1, 0, 2), FriendType.Squirrel, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.squirrel02, new Status(1, 0, 1, 0), FriendType.Squirrel, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.squirrel03, new Status(0, 1, 0, 1), FriendType.Squirrel, 1));
        statItems.Add(new ItemMeta(ItemOption.stat, ItemType.squirrel04, new Status(1, 0, 0, 1), FriendType.Squirrel, 1));

        // All Add

        items.AddRange(charItems);
        // Filling items last means the guard at the top of Init only sees a non-empty catalogue
        // after both source lists are fully built. After this line items holds 180 entries.
        items.AddRange(statItems);
    }

    /// <summary>
    /// The combined catalogue that Get searches and Value exposes. It stays empty until Init runs.
    /// </summary>
    private List<ItemMeta> items = new List<ItemMeta>();
    /// <summary>
    /// Friend-item pool that RandomCharItem searches by FriendType, with one entry per animal.
    /// </summary>
    private List<ItemMeta> charItems = new List<ItemMeta>();
    /// <summary>
    /// Stat-item pool that RandomStatItem filters by FriendType, with five entries per animal.
    /// </summary>
    private List<ItemMeta> statItems = new List<ItemMeta>();
}
