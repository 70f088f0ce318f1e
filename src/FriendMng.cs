/*
 * Builds and serves a fixed roster of thirty friends, each pairing a FriendType with a string, a
 * five-value Status and a 4-by-3 Quest table. Init fills the private list once. Get, RandomPick,
 * ForEach and Value all read that same list, so Init has to run before them or they see an empty
 * list. RandomPick does not draw from the whole roster. It takes a random position in the Star
 * data held by the StoreMng singleton, reads the FriendType stored there, and looks that type up
 * here with the same first-match search Get uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The roster lives in an instance field, so only the instance reached through
/// Singleton&lt;FriendMng&gt;.Instance holds the friends that Init added to it; any other FriendMng
/// object starts with an empty list.
/// </summary>
public class FriendMng : Singleton<FriendMng>
{
    /// <summary>
    /// Hands out the live list itself, not a copy, so a caller's Add, Remove or Clear changes what
    /// Get, RandomPick and ForEach see. Clearing it also lets Init build the roster again, because
    /// Init checks only Count.
    /// </summary>
    public List<Friend> Value => frds;

    /// <summary>
    /// Calls the action once per friend in list order, which is the Add order in Init (Rabbit
    /// first, Raccoon last). The action must not add to or remove from the list through Value,
    /// because changing a List&lt;T&gt; during foreach makes the enumerator throw
    /// InvalidOperationException. A null action throws only when the first element is reached, so
    /// nothing happens on an empty list.
    /// </summary>
    public void ForEach(Action<Friend> action)
    {
        foreach (var e in frds)
            action.Invoke(e);
    }

    /// <summary>
    /// Each position from 0 to CharCnt() - 1 is equally likely, so how often a type comes up
    /// depends on how many positions CharAt maps to it, and a friend whose type CharAt never
    /// returns is never picked.
    /// </summary>
    public Friend RandomPick()
    {
        // The int overload of Random.Range excludes its upper bound, so with CharCnt() = 3 the
        // index is 0, 1 or 2, never 3, which keeps it inside the range CharAt is asked about.
        int starRand = UnityEngine.Random.Range(0, Singleton<StoreMng>.Instance.Value.Star.CharCnt());
        FriendType friendType = Singleton<StoreMng>.Instance.Value.Star.CharAt(starRand);
        // If the type is not in frds, for example because Init has not run yet, Find returns
        // default(Friend) instead of throwing, so callers must check the result. Worked case: if
        // CharAt gives Fox, Find walks the list from Rabbit and stops at index 20, the
        // twenty-first friend added in Init.
        return frds.Find(m => m.Type == friendType);
    }
    /// <summary>
    /// A linear search in Add order that returns default(Friend) when nothing matches. The thirty
    /// types added by Init are all distinct, so each matches exactly one entry. If a duplicate type
    /// were later added through Value, the one added first would still be the one returned.
    /// </summary>
    public Friend Get(FriendType type)
    {
        return frds.Find(m => m.Type == type);
    }

    /// <summary>
    /// Filled only by Init. Its order is the Add order at the end of Init, not the order in which
    /// the quest tables are declared.
    /// </summary>
    private List<Friend> frds = new List<Friend>();

    /// <summary>
    /// Declares one quest table per friend, then adds thirty friends in a fixed order. Every table
    /// has 4 rows and 3 columns (GetLength(0) = 4, GetLength(1) = 3), and each non-null cell is its
    /// own new Quest, so no two tables share a cell object. Row 0 holds two quests with second
    /// argument 3 plus a null in column 2, so any loop over all three columns meets a null there.
    /// </summary>
    public void Init()
    {
        // Makes Init idempotent: a second call returns at once instead of appending thirty
        // duplicate friends. It tests Count alone, so a list that is non-empty for any reason,
        // even partly filled, is left as it is.
        if (frds.Count != 0)
            return;

        // Shows the layout every table below follows. Column 0 of rows 1 to 3 is always Tree with
        // 5. The other four QuestType values are split into one pair for rows 0 and 1 and a
        // second, disjoint pair for rows 2 and 3, at 8 in row 2 and 10 in row 3. Summing the
        // second arguments across a row here gives 3 + 3 = 6 for row 0, 15 for row 1, 21 for row 2
        // and 25 for row 3, and every table has those same row totals.
        Quest[,] rabbit = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Babysitter, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Babysitter, 10) }
        };

        // Dog, deer, giraffe, meerkats and raccoon all begin with Babysitter and Delivery. Their
        // later pair is Sandwich then Salon, except raccoon, which puts Salon before Sandwich.
        Quest[,] dog = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Delivery, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Delivery, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 10), new Quest(QuestType.Salon, 10) }
        };

        Quest[,] bear = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Salon, 10) }
        };

        // Same content as rabbit, squirrel and kangaroo, but each is a separate array, so editing
        // one table does not change the others.
        Quest[,] lesser = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Babysitter, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Babysitter, 10) }
        };

        Quest[,] deer = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Delivery, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Delivery, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 10), new Quest(QuestType.Salon, 10) }
        };

        Quest[,] dog6 = new Quest[,]
        {
            { new Quest(QuestType.Delivery, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 10), new Quest(QuestType.Salon, 10) }
        };

        Quest[,] cat = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Babysitter, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Babysitter, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Sandwich, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Sandwich, 10) }
        };

        Quest[,] desertfox = new Quest[,]
        {
            { new Quest(QuestType.Delivery, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 10), new Quest(QuestType.Salon, 10) }
        };

        Quest[,] raccoon = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Delivery, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Delivery, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 8), new Quest(QuestType.Sandwich, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 10), new Quest(QuestType.Sandwich, 10) }
        };

        // Has the same first pair as rabbit, but the later pair runs in the opposite column order
        // (Babysitter before Delivery). dog3 repeats this table exactly.
        Quest[,] cat4 = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 8), new Quest(QuestType.Delivery, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 10), new Quest(QuestType.Delivery, 10) }
        };

        Quest[,] cat2 = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Delivery, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Delivery, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 8), new Quest(QuestType.Babysitter, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 10), new Quest(QuestType.Babysitter, 10) }
        };

        Quest[,] mouse = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Salon, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Salon, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Sandwich, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Sandwich, 10) }
        };

        Quest[,] panda = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Salon, 10) }
        };

        Quest[,] dog4 = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Salon, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Salon, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Sandwich, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Sandwich, 10) }
        };

        Quest[,] dog5 = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Salon, 10) }
        };

        Quest[,] squirrel = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Babysitter, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Babysitter, 10) }
        };

        Quest[,] goat = new Quest[,]
        {
            { new Quest(QuestType.Delivery, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 8), new Quest(QuestType.Babysitter, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 10), new Quest(QuestType.Babysitter, 10) }
        };

        Quest[,] sheep = new Quest[,]
        {
            { new Quest(QuestType.Sandwich, 3), new Quest(QuestType.Delivery, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 5), new Quest(QuestType.Delivery, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 8), new Quest(QuestType.Babysitter, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 10), new Quest(QuestType.Babysitter, 10) }
        };

        Quest[,] kangaroo = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Babysitter, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Babysitter, 10) }
        };

        Quest[,] dog3 = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 8), new Quest(QuestType.Delivery, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 10), new Quest(QuestType.Delivery, 10) }
        };

        Quest[,] cat3 = new Quest[,]
        {
            { new Quest(QuestType.Delivery, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 10), new Quest(QuestType.Salon, 10) }
        };

        // Same as goat. Sheep uses the same types but swaps the column order in rows 0 and 1,
        // putting Sandwich before Delivery.
        Quest[,] quark = new Quest[,]
        {
            { new Quest(QuestType.Delivery, 3), new Quest(QuestType.Sandwich, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 5), new Quest(QuestType.Sandwich, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 8), new Quest(QuestType.Babysitter, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 10), new Quest(QuestType.Babysitter, 10) }
        };

        Quest[,] dog2 = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Salon, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Salon, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 8), new Quest(QuestType.Delivery, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 10), new Quest(QuestType.Delivery, 10) }
        };

        Quest[,] giraffe = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Delivery, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Delivery, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 10), new Quest(QuestType.Salon, 10) }
        };

        Quest[,] lion = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Salon, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Salon, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Sandwich, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Sandwich, 10) }
        };

        Quest[,] sheep2 = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Babysitter, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Babysitter, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Sandwich, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Sandwich, 10) }
        };

        Quest[,] rabbit2 = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Delivery, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Delivery, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 8), new Quest(QuestType.Sandwich, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 10), new Quest(QuestType.Sandwich, 10) }
        };

        Quest[,] meerkats = new Quest[,]
        {
            { new Quest(QuestType.Babysitter, 3), new Quest(QuestType.Delivery, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 5), new Quest(QuestType.Delivery, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 8), new Quest(QuestType.Salon, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Sandwich, 10), new Quest(QuestType.Salon, 10) }
        };

        Quest[,] guinea = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Delivery, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Delivery, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 8), new Quest(QuestType.Sandwich, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Babysitter, 10), new Quest(QuestType.Sandwich, 10) }
        };

        // Although this is the last table declared, raccoon, not fox, is the last friend added. A
        // table reaches a friend only through the variable passed to that friend's Add, never
        // through declaration order.
        Quest[,] fox = new Quest[,]
        {
            { new Quest(QuestType.Salon, 3), new Quest(QuestType.Babysitter, 3), null },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Salon, 5), new Quest(QuestType.Babysitter, 5) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 8), new Quest(QuestType.Sandwich, 8) },
            { new Quest(QuestType.Tree, 5), new Quest(QuestType.Delivery, 10), new Quest(QuestType.Sandwich, 10) }
        };

        // This Add sequence sets list positions 0 to 29, and with them the ForEach order and which
        // entry Find reaches first. Every Status takes 85 as its fifth argument, and its first
        // four arguments are two 20s and two 5s, so they always sum to 50. For Rabbit: 20 + 5 + 5
        // + 20 = 50.
        frds.Add(new Friend(FriendType.Rabbit, "토토", new Status(20, 5, 5, 20, 85), rabbit));
        frds.Add(new Friend(FriendType.Dog, "몽몽", new Status(5, 20, 20, 5, 85), dog));
        frds.Add(new Friend(FriendType.Lesser, "도도", new Status(20, 5, 5, 20, 85), lesser));
        frds.Add(new Friend(FriendType.Deer, "사사", new Status(5, 20, 20, 5, 85), deer));
        frds.Add(new Friend(FriendType.Dog6, "라라", new Status(5, 20, 5, 20, 85), dog6));
        // Bear is added sixth (index 5) although its table was declared third, so a friend's index
        // comes only from this Add sequence.
        frds.Add(new Friend(FriendType.Bear, "푸푸", new Status(5, 5, 20, 20, 85), bear));
        frds.Add(new Friend(FriendType.Cat, "코코", new Status(20, 5, 20, 5, 85), cat));
        frds.Add(new Friend(FriendType.Cat2, "티티", new Status(20, 20, 5, 5, 85), cat2));
        frds.Add(new Friend(FriendType.Meerkats, "미미", new Status(5, 20, 20, 5, 85), meerkats));
        frds.Add(new Friend(FriendType.Mouse, "치치", new Status(20, 5, 20, 5, 85), mouse));
        frds.Add(new Friend(FriendType.Panda, "다다", new Status(5, 5, 20, 20, 85), panda));
        frds.Add(new Friend(FriendType.Dog4, "베베", new Status(20, 5, 20, 5, 85), dog4));
        frds.Add(new Friend(FriendType.Dog5, "봄봄", new Status(5, 5, 20, 20, 85), dog5));
        frds.Add(new Friend(FriendType.Squirrel, "풍풍", new Status(20, 5, 5, 20, 85), squirrel));
        frds.Add(new Friend(FriendType.Goat, "투투", new Status(5, 20, 5, 20, 85), goat));
        frds.Add(new Friend(FriendType.Sheep, "모모", new Status(5, 20, 5, 20, 85), sheep));
        frds.Add(new Friend(FriendType.Kangaroo, "루루", new Status(20, 5, 5, 20, 85), kangaroo));
        frds.Add(new Friend(FriendType.Dog3, "웅웅", new Status(20, 5, 5, 20, 85), dog3));
        frds.Add(new Friend(FriendType.Sheep2, "냐냐", new Status(20, 5, 20, 5, 85), sheep2));
        frds.Add(new Friend(FriendType.Guinea, "니니", new Status(20, 20, 5, 5, 85), guinea));
        frds.Add(new Friend(FriendType.Fox, "유유", new Status(20, 5, 20, 5, 85), fox));
        frds.Add(new Friend(FriendType.Cat3, "차차", new Status(5, 20, 5, 20, 85), cat3));
        frds.Add(new Friend(FriendType.Quark, "카카", new Status(5, 20, 5, 20, 85), quark));
        frds.Add(new Friend(FriendType.Dog2, "보보", new Status(20, 5, 20, 5, 85), dog2));
        frds.Add(new Friend(FriendType.Cat4, "포포", new Status(20, 5, 5, 20, 85), cat4));
        frds.Add(new Friend(FriendType.Desertfox, "샤샤", new Status(5, 20, 5, 20, 85), desertfox));
        frds.Add(new Friend(FriendType.Lion, "지지", new Status(20, 5, 20, 5, 85), lion));
        frds.Add(new Friend(FriendType.Giraffe, "기기", new Status(5, 20, 20, 5, 85), giraffe));
        frds.Add(new Friend(FriendType.Rabbit2, "폼폼", new Status(20, 20, 5, 5, 85), rabbit2));
        // After this last Add the list holds thirty friends with thirty distinct FriendType
        // values, and every later Init call stops at the Count guard.
        frds.Add(new Friend(FriendType.Raccoon, "큐큐", new Status(5, 20, 20, 5, 85), raccoon));
    }
}
