/*
 * Serializable facility record; Store keys it by type and floor only, and flips its use flag
 * through Store.SetFacility.
 */
using UnityEngine;

[System.Serializable]
public class FacilityInfo
{
    public FacilityType type;
    public CafeType cafeType;
    public int floor;
    public int options;
    public int idx;
    public int price;
    /// <summary>
    /// Defaults to false when the constructor's last argument is omitted.
    /// </summary>
    public bool use;

    public FacilityInfo(FacilityType type, CafeType cafeType, int floor, int options, int idx, int price, bool use = false)
    {
        this.type = type;
        this.cafeType = cafeType;
        this.floor = floor;
        this.options = options;
        this.idx = idx;
        this.price = price;
        this.use = use;
    }
}
