/*
 * Runs a per-floor facility shop for the current cafe. Load lists a floor's facilities in two
 * columns, picking a buy, use or in-use prefab from what StoreMng holds. For floors that are not
 * unlocked it shows the upgrade or Need panel instead. Init must run first: it finds the child
 * panels, floor buttons and MyBerry display, then loads floor 0. Buy opens the bill, Submit
 * charges berries and records the purchase, and Use toggles a facility, refreshes the cafe and
 * reloads the same floor. The fields floor, upgradeFloor, buy and facility carry state between
 * these calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Path = System.IO.Path;

public class FacilityShopBoard : MonoBehaviour
{
    private const string buyPrefab = "prefab/facility/FacilityBuy";
    private const string usedPrefab = "prefab/facility/FacilityUsed";
    private const string usePrefab = "prefab/facility/FacilityUse";
    
    public CafeMng cafeMng;
    
    /// <summary>
    /// Minimum scroll content height. Load only grows the content beyond it.
    /// </summary>
    private float minLength = 1578.1f;

    private readonly List<FacilityUI> facilities = new List<FacilityUI>();

    /// <summary>
    /// Floor button pairs for indices 0..2, found as children named like 0a and 0d. SetFloorBtn
    /// shows one member of a pair and hides the other.
    /// </summary>
    private readonly GameObject[] btnAble = new GameObject[3];
    private readonly GameObject[] btnDisable = new GameObject[3];
    public FacilityInfo facility;
    
    private RectTransform content;
    private MyBerry myBerry;
    
    private GameObject bill;
    private GameObject need;
    private GameObject upgradeObj;
    private GameObject noBerry;
    private CafeType cafeType;

    private float length;
    /// <summary>
    /// Set by Yes/No on the bill and read by Submit; false makes Submit skip the purchase.
    /// </summary>
    private bool buy;
    /// <summary>
    /// Last unlocked floor that was listed. Use, Later and the dismiss handlers return to it.
    /// </summary>
    private int floor;
    /// <summary>
    /// Requested floor beyond the unlocked ones. Its button is switched back off when that request
    /// is dismissed.
    /// </summary>
    private int upgradeFloor;
    private bool resetScroll;

    /// <summary>
    /// Number of upgrades stored for this cafe; floors 0..upgrade are unlocked.
    /// </summary>
    private int upgrade;
    
    /// <summary>
    /// Starts on floor 0. resetScroll=true makes the first Load reset the scroll position.
    /// </summary>
    public void Init() {
        resetScroll = true;
        
        content = GameObject.Find("Content").GetComponent<RectTransform>();
        bill = transform.Find("Bill").gameObject;
        need = transform.Find("Need").gameObject;
        upgradeObj = transform.Find("Upgrade").gameObject;
        noBerry = transform.Find("NoBerry").gameObject;

        myBerry = transform.parent.Find("MyBerry").GetComponent<MyBerry>();
        
        for (int i = 0; i < 3; i++) {
            btnAble[i] = transform.Find("Floor").Find(i + "a").gameObject;
            btnDisable[i] = transform.Find("Floor").Find(i + "d").gameObject;
        }
        
        myBerry.ShowBerry();
    
        cafeType = cafeMng.curCafe.type;
        Load(0);
    }

    public void Load(int floor) {
        bill.SetActive(false);
        need.SetActive(false);
        upgradeObj.SetActive(false);
        noBerry.SetActive(false);
        
        // Example: with 1 upgrade, floors 0 and 1 list facilities, floor 2 offers the upgrade, and
        // higher floors show the Need panel.
        upgrade = Singleton<StoreMng>.Instance.Value.Get(cafeType).upgrade.Count;
        if (floor <= upgrade) {
            this.floor = floor;
            buy = true;
            length = 0;
            
            var cnt = 0;  // There are two boxes on one row
            
            // Entries from the previous listing are destroyed first, so repeated loads don't stack
            // duplicates.
            foreach (var facility in facilities) {
                Destroy(facility.gameObject);
            }
            facilities.Clear();
            
            // When resetScroll is false (a reload after Use), the scroll position and size are kept
            // so the list does not jump. The flag is then reset.
            if (resetScroll)
            {
                minLength = 1578.1f;
                content.localPosition = new Vector2(0, 0);
                content.sizeDelta = new Vector2(973.9f, minLength);
            }
            else
            {
                resetScroll = true;
            }

            Singleton<FacilityMng>.Instance.ForEach(info => {
                if (info.cafeType == cafeType && info.floor == floor) {
                    string prefab;
                    // 1. 구매하였다면
                    if (Singleton<StoreMng>.Instance.Value.Has(new Pair<FacilityType, int>(info.type, floor)))
                    {
                        // 2. 구매하였고 사용중이라면
                        if (Singleton<StoreMng>.Instance.Value.Get(new Pair<FacilityType, int>(info.type, floor)).use)
                        {
                            prefab = usedPrefab;
                        }
                        // 3. 구매하였고 사용중이 아니라면
                        else
                        {
                            prefab = usePrefab;
                        }
                    }
                    // 4. 구매하지 않았다면
                    else
                    {
                        prefab = buyPrefab;
                    }

                    FacilityUI facility;
                    // Odd-numbered entries go in the left column at x 0 and may grow the content
                    // height. Even-numbered entries go at x 510 and move length down by their
                    // height plus 50. With rows 700 high, row one sits at y 0 and row two at y
                    // -750.
                    if (++cnt % 2 == 1) {
                        facility = FacilityUI.BuildShop(info, "cafe" + ((int)cafeType), new Vector2(0, -length), content, prefab);
                        if (length + facility.rectTrans.sizeDelta.y > minLength) {
                            content.sizeDelta = new Vector2(973.9f, length + facility.rectTrans.sizeDelta.y);
                        }
                    }
                    else {
                        facility = FacilityUI.BuildShop(info, "cafe" + ((int)cafeType), new Vector2(510f, -length), content, prefab);
                        length += facility.rectTrans.sizeDelta.y + 50f;
                    }
                    facilities.Add(facility);
                }
            });
        }
        else if (floor == upgrade + 1) {
            upgradeFloor = floor;
            upgradeObj.SetActive(true);
            // The label shows floor+1 because floors are zero-based. The cost comes from
            // UpgradeMng for the current upgrade count.
            upgradeObj.transform.Find("Num").GetComponent<Text>().text = (floor + 1).ToString();
            upgradeObj.transform.Find("Cost").GetComponent<Text>().text = Singleton<UpgradeMng>.Instance.Cost(cafeType, upgrade) + "베리";
        }
        else {
            upgradeFloor = floor;
            need.SetActive(true);
        }
    }

    /// <summary>
    /// Keeps the chosen info for Submit and fills the bill with its sprite and price. The noBerry
    /// panel is hidden in case it was left open.
    /// </summary>
    public void Buy(FacilityUI facility) {
        this.facility = facility.info;
        bill.SetActive(true);
        noBerry.SetActive(false);
        bill.transform.Find("Stuff").GetComponent<Image>().sprite =
            Resources.Load<Sprite>(PathBuilder.BuildPath(this.facility.type, "cafe" + ((int)cafeType).ToString()));
        bill.transform.Find("Cost").GetComponent<Text>().text = this.facility.price + "베리";

    }

    public void Use(FacilityInfo info) {
        // Turning a facility on: if it belongs to a group of options, each group member on the
        // same floor that is in use is switched off first. info.type - info.idx is the group's
        // first type, so with idx 1 and options 3 the types type-1, type and type+1 are checked.
        if(!info.use) {
            if (info.options > 1) {
                for (int i = 0; i < info.options; i++) {
                    FacilityInfo pre = Singleton<StoreMng>.Instance.Value.Get(new Pair<FacilityType, int>(info.type - info.idx + i, info.floor));
                    if (pre != null && pre.use) {
                        Singleton<StoreMng>.Instance.Value.SetFacility(pre, !pre.use);
                    }
                }
            }
            Singleton<StoreMng>.Instance.Value.SetFacility(info, !info.use);
        }
        else {
            // Turning a facility off only flips its flag.
            Singleton<StoreMng>.Instance.Value.SetFacility(info, !info.use);
        }
        cafeMng.UpdateCafeGO(Singleton<StoreMng>.Instance.Value.CurrentCafeType);
        
        // Cleared so the next Load keeps the scroll position.
        resetScroll = false;
        Load(floor);
    }

    public void Submit() {
        // With buy true and enough berries, the price is taken and the facility recorded. It is
        // then switched on through Use, which also reloads the list.
        if (buy) {
            if (facility.price > Singleton<InventoryMng>.Instance.Value.Berry) {
                noBerry.SetActive(true);
            }
            else {
                Singleton<InventoryMng>.Instance.Value.Sub(facility.price);
                Singleton<StoreMng>.Instance.Value.Add(facility);
                myBerry.ShowBerry();
                myBerry.ShowDiff(-facility.price);
                Use(facility);
            }
        }
        // Whatever the outcome, the bill is hidden, its state reset, and its button images
        // restored to their starting pairing.
        bill.SetActive(false);
        buy = true;
        facility = null;
        bill.transform.Find("BtnYes").gameObject.SetActive(false);
        bill.transform.Find("BtnNo").gameObject.SetActive(true);
        bill.transform.Find("BtnYesChk").gameObject.SetActive(true);
        bill.transform.Find("BtnNoChk").gameObject.SetActive(false);
    }

    public void Upgrade()
    {
        // The price of the next upgrade depends on the current upgrade count.
        var cost = Singleton<UpgradeMng>.Instance.Cost(cafeType, upgrade);
        if (cost > Singleton<InventoryMng>.Instance.Value.Berry)
        {
            noBerry.SetActive(true);
            return;
        }

        Singleton<InventoryMng>.Instance.Value.Sub(cost);
        myBerry.ShowDiff(-cost);
        myBerry.ShowBerry();
        
        upgradeObj.SetActive(false);
        cafeMng.OnClickUpgrade();
        
        // Reloads the requested floor. Load lists it only if the upgrade count read from StoreMng
        // now covers it.
        Load(upgradeFloor);
    }

    /// <summary>
    /// Dismisses the upgrade offer, moves the lit floor button back to the last listed floor, and
    /// lists that floor again.
    /// </summary>
    public void Later() {
        upgradeObj.SetActive(false);
        
        SetFloorBtn(upgradeFloor, false);
        SetFloorBtn(floor, true);
        Load(floor);
    }

    public void BtnNoBerryClose() {
        noBerry.SetActive(false);
        SetFloorBtn(upgradeFloor, false);
        SetFloorBtn(floor, true);
        bill.SetActive(false);
        upgradeObj.SetActive(false);
    }

    public void CloseNeed() {
        need.SetActive(false);
        SetFloorBtn(upgradeFloor, false);
        SetFloorBtn(floor, true);
    }

    public void Yes() {
        buy = true;
    }

    public void No() {
        buy = false;
    }
    
    /// <summary>
    /// Destroys the list, resets the buttons to floor 0 and hides the panel. The bill, Need and
    /// upgrade panels are re-enabled here, and the next Load hides them again. The current cafe
    /// then refreshes its rooms and facilities.
    /// </summary>
    public void Close() {
        foreach (var facility in facilities) {
            Destroy(facility.gameObject);
        }
        facilities.Clear();
        SetFloorBtn(0, true);
        SetFloorBtn(1, false);
        SetFloorBtn(2, false);

        myBerry.ShowNull();
        transform.parent.gameObject.SetActive(false);
        
        bill.SetActive(true);
        need.SetActive(true);
        upgradeObj.SetActive(true);
        
        cafeMng.curCafe.UpdateRooms();
        cafeMng.curCafe.UpdateFacilities();
    }

    public void SetFloorBtn(int f, bool active){
        btnAble[f].SetActive(active);
        btnDisable[f].SetActive(!active);
    }
}
