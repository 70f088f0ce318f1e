/*
 * Forwards buy and use clicks from a facility entry to the FacilityShopBoard three parents up. Use
 * first swaps the entry's info for the stored copy keyed by facility type and floor.
 */
using UnityEngine;

public class FacilityBill : MonoBehaviour {

    public void Buy(FacilityUI facility) {
        transform.parent.parent.parent.gameObject.GetComponent<FacilityShopBoard>().Buy(facility);
    }

    public void Use(FacilityUI facility) {
        FacilityInfo info = Singleton<StoreMng>.Instance.Value.Get(new Pair<FacilityType, int>(facility.info.type, facility.info.floor));
        transform.parent.parent.parent.gameObject.GetComponent<FacilityShopBoard>().Use(info);
    }

}
