/*
 * Builds, once, seven star tiers whose friend lists grow cumulatively: each tier's list starts
 * with every friend of the tier before it, followed by its own new ones. Init returns early when
 * tiers already exist, so repeat calls keep them, and Info exposes the live list in tier order.
 */
using System.Collections.Generic;

public class StarMng : Singleton<StarMng>
{
    private List<StarInfo> stars = new List<StarInfo>();
    public List<StarInfo> Info => stars;

    public void Init()
    {
        if (stars.Count != 0)
            return;

        // Holds the list built by the previous block, so each block can copy it to the front of
        // its own list.
        List<FriendType> previous;

        {
            var list = new List<FriendType>() {FriendType.Rabbit, FriendType.Dog, FriendType.Deer, FriendType.Lesser, FriendType.Dog6 };
            stars.Add(new StarInfo(StarType.Star0, 5, list, 3, 0));
            previous = list;
        }
        {
            var list = new List<FriendType>() { FriendType.Bear, FriendType.Cat, FriendType.Cat2 };
            // InsertRange copies the earlier entries into this new list and leaves the previous
            // list unchanged. The second constructor argument matches the resulting count, here 5
            // + 3 = 8, and likewise 12, 16, 20, 25 and 30 in the later tiers.
            list.InsertRange(0, previous);
            stars.Add(new StarInfo(StarType.Star1, 8, list, 6, 0));
            previous = list;
        }
        {
            var list = new List<FriendType>() { FriendType.Meerkats, FriendType.Mouse, FriendType.Panda, FriendType.Dog4 };
            list.InsertRange(0, previous);
            stars.Add(new StarInfo(StarType.Star2, 12, list, 10, 0));
            previous = list;
        }
        {
            var list = new List<FriendType>() { FriendType.Dog5, FriendType.Sheep, FriendType.Guinea, FriendType.Goat };
            list.InsertRange(0, previous);
            stars.Add(new StarInfo(StarType.Star3, 16, list, 14, 0));
            previous = list;
        }
        {
            var list = new List<FriendType>() { FriendType.Kangaroo, FriendType.Squirrel, FriendType.Dog3, FriendType.Sheep2 };
            list.InsertRange(0, previous);
            stars.Add(new StarInfo(StarType.Star4, 20, list, 17, 0));
            previous = list;
        }
        {
            var list = new List<FriendType>() { FriendType.Dog2, FriendType.Quark, FriendType.Cat3, FriendType.Cat4, FriendType.Fox };
            list.InsertRange(0, previous);
            stars.Add(new StarInfo(StarType.Star5, 25, list, 22, 0));
            previous = list;
        }
        {
            var list = new List<FriendType>() { FriendType.Lion, FriendType.Desertfox, FriendType.Giraffe, FriendType.Rabbit2, FriendType.Raccoon };
            list.InsertRange(0, previous);
            stars.Add(new StarInfo(StarType.Star6, 30, list, 31, 0));
        }
    }
}
