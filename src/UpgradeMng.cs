/*
 * Stores two upgrade costs per cafe, filled once by Init and read by Cost.
 */
using System.Collections.Generic;

public class UpgradeMng : Singleton<UpgradeMng>
{
    private Dictionary<CafeType, List<int>> upgradeMap = new Dictionary<CafeType, List<int>>();

    public void Init()
    {
        if (upgradeMap.Count != 0)
            return;

        {
            var type = CafeType.Cafe0;
            upgradeMap.Add(type, new List<int>());
            upgradeMap[type].Add(3000);
            upgradeMap[type].Add(4000);
        }
        {
            var type = CafeType.Cafe1;
            upgradeMap.Add(type, new List<int>());
            upgradeMap[type].Add(10000);
            upgradeMap[type].Add(15000);
        }
        {
            var type = CafeType.Cafe2;
            upgradeMap.Add(type, new List<int>());
            upgradeMap[type].Add(30000);
            upgradeMap[type].Add(40000);
        }
    }

    /// <summary>
    /// upgradeCount is a zero-based index, so only 0 or 1 is valid; Cafe1 with 1 gives 15000. A
    /// higher count throws ArgumentOutOfRangeException, and a call before Init throws
    /// KeyNotFoundException.
    /// </summary>
    public int Cost(CafeType type, int upgradeCount)
    {
        return upgradeMap[type][upgradeCount];
    }
}
