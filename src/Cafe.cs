/*
 * Serializable cafe record holding its type, price, table and seat counts and an UpgradeInfo; the
 * constructor only copies its five arguments into the public fields.
 */
using UnityEngine;

[System.Serializable]
public class Cafe
{
    public CafeType type;
    public int price;
    public int tableCount;
    public int seatCount;
    public UpgradeInfo upgrade;

    public Cafe(CafeType type, int price, int tableCount, int seatCount, UpgradeInfo upgrade)
    {
        this.type = type;
        this.price = price;
        this.tableCount = tableCount;
        this.seatCount = seatCount;
        this.upgrade = upgrade;
    }
}
