/*
 * Builds the FacilityInfo table for the three cafes once in Init, then serves it through the
 * exposed list, a lookup by facility type, cafe and floor, or ForEach in insertion order. Init
 * adds entries cafe by cafe, each cafe in three regions labelled level 1, 2 and 3, with the third
 * constructor argument set to 0, 1 and 2 in those regions. The later regions repeat only some of
 * the first region's facility types. A type missing from a region has no entry for that value.
 */
using System.Collections.Generic;
using System;

public class FacilityMng : Singleton<FacilityMng>
{
    /// <summary>
    /// Holds 120 entries after Init: 51 for Cafe0, 37 for Cafe1 and 32 for Cafe2.
    /// </summary>
    List<FacilityInfo> facilities = new List<FacilityInfo>();
    public List<FacilityInfo> Value { get => facilities; }

    /// <summary>
    /// Returns the first entry whose type, cafe and floor all match, or List.Find's default when
    /// none does. For example, TableDeco00 paired with Cafe1 finds nothing, because that type is
    /// only added under Cafe0.
    /// </summary>
    public FacilityInfo GetFacilityInfo(FacilityType type,CafeType cafe,int floor)
    {
        return facilities.Find(m => m.type == type && m.cafeType == cafe && m.floor == floor);
    }

    public void Init()
    {
        // Any existing entry skips the whole build, so repeated Init calls do not append a second
        // copy of the table.
        if (facilities.Count != 0)
            return;

        #region 레벨 1 매트
        // In every group, the fourth argument equals the number of entries in the group and the
        // fifth counts up from 0 within it. Here the three DoorMat entries carry 3, with 0, 1 and
        // 2.
        facilities.Add(new FacilityInfo(FacilityType.DoorMat00, CafeType.Cafe0, 0, 3, 0, 300, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorMat01, CafeType.Cafe0, 0, 3, 1, 300, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorMat02, CafeType.Cafe0, 0, 3, 2, 300, false));

        // Two-entry groups carry 2 in the fourth slot and 0 and 1 in the fifth; these door
        // decorations cost 350, above the 300 of the door mats.
        facilities.Add(new FacilityInfo(FacilityType.DoorDeco00, CafeType.Cafe0, 0, 2, 0, 350, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorDeco01, CafeType.Cafe0, 0, 2, 1, 350, false));

        facilities.Add(new FacilityInfo(FacilityType.Chair00, CafeType.Cafe0, 0, 3, 0, 300, false));
        facilities.Add(new FacilityInfo(FacilityType.Chair01, CafeType.Cafe0, 0, 3, 1, 300, false));
        facilities.Add(new FacilityInfo(FacilityType.Chair02, CafeType.Cafe0, 0, 3, 2, 300, false));

        facilities.Add(new FacilityInfo(FacilityType.TableDeco00, CafeType.Cafe0, 0, 2, 0, 350, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco01, CafeType.Cafe0, 0, 2, 1, 350, false));

        facilities.Add(new FacilityInfo(FacilityType.TableMat00, CafeType.Cafe0, 0, 2, 0, 400, false));
        facilities.Add(new FacilityInfo(FacilityType.TableMat01, CafeType.Cafe0, 0, 2, 1, 400, false));

        // Single-entry groups carry 1 and 0 in those two slots.
        facilities.Add(new FacilityInfo(FacilityType.AboveTable00, CafeType.Cafe0, 0, 1, 0, 400, false));
        // AboveCounter00 is added only here, with the third argument 0, so no Cafe0 entry for it
        // exists at the other two values.
        facilities.Add(new FacilityInfo(FacilityType.AboveCounter00, CafeType.Cafe0, 0, 1, 0, 500, false));

        facilities.Add(new FacilityInfo(FacilityType.CounterMat00, CafeType.Cafe0, 0, 3, 0, 400, false));
        facilities.Add(new FacilityInfo(FacilityType.CounterMat01, CafeType.Cafe0, 0, 3, 1, 400, false));
        facilities.Add(new FacilityInfo(FacilityType.CounterMat02, CafeType.Cafe0, 0, 3, 2, 400, false));

        // The largest group in the table has six window decorations, so the fourth argument is 6,
        // the fifth runs 0 to 5, and each costs 500.
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco00, CafeType.Cafe0, 0, 6, 0, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco01, CafeType.Cafe0, 0, 6, 1, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco02, CafeType.Cafe0, 0, 6, 2, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco03, CafeType.Cafe0, 0, 6, 3, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco04, CafeType.Cafe0, 0, 6, 4, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco05, CafeType.Cafe0, 0, 6, 5, 500, false));

        // The last argument is true only on the three Bg00 entries, which are also the only
        // entries with 0 in the sixth slot; the Bg01 beside each one carries 1000 and false.
        facilities.Add(new FacilityInfo(FacilityType.Bg00, CafeType.Cafe0, 0, 2, 0, 0, true));
        facilities.Add(new FacilityInfo(FacilityType.Bg01, CafeType.Cafe0, 0, 2, 1, 1000, false));
        #endregion

        #region 레벨 2 매트
        // Cafe0's level 2 region repeats 13 of the 25 first-region entries (table decorations,
        // table mats, the above-table item, window decorations and backgrounds). It sets the third
        // argument to 1 and leaves every other argument unchanged.
        facilities.Add(new FacilityInfo(FacilityType.TableDeco00, CafeType.Cafe0, 1, 2, 0, 350, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco01, CafeType.Cafe0, 1, 2, 1, 350, false));

        facilities.Add(new FacilityInfo(FacilityType.TableMat00, CafeType.Cafe0, 1, 2, 0, 400, false));
        facilities.Add(new FacilityInfo(FacilityType.TableMat01, CafeType.Cafe0, 1, 2, 1, 400, false));

        facilities.Add(new FacilityInfo(FacilityType.AboveTable00, CafeType.Cafe0, 1, 1, 0, 400, false));

        facilities.Add(new FacilityInfo(FacilityType.WindowDeco00, CafeType.Cafe0, 1, 6, 0, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco01, CafeType.Cafe0, 1, 6, 1, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco02, CafeType.Cafe0, 1, 6, 2, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco03, CafeType.Cafe0, 1, 6, 3, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco04, CafeType.Cafe0, 1, 6, 4, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco05, CafeType.Cafe0, 1, 6, 5, 500, false));

        facilities.Add(new FacilityInfo(FacilityType.Bg00, CafeType.Cafe0, 1, 2, 0, 0, true));
        facilities.Add(new FacilityInfo(FacilityType.Bg01, CafeType.Cafe0, 1, 2, 1, 1000, false));
        #endregion

        #region 레벨 3 매트
        // Level 3 repeats the same 13 entries with the third argument 2. Each of these types
        // therefore has three Cafe0 entries that differ only in that argument.
        facilities.Add(new FacilityInfo(FacilityType.TableDeco00, CafeType.Cafe0, 2, 2, 0, 350, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco01, CafeType.Cafe0, 2, 2, 1, 350, false));

        facilities.Add(new FacilityInfo(FacilityType.TableMat00, CafeType.Cafe0, 2, 2, 0, 400, false));
        facilities.Add(new FacilityInfo(FacilityType.TableMat01, CafeType.Cafe0, 2, 2, 1, 400, false));

        facilities.Add(new FacilityInfo(FacilityType.AboveTable00, CafeType.Cafe0, 2, 1, 0, 400, false));

        facilities.Add(new FacilityInfo(FacilityType.WindowDeco00, CafeType.Cafe0, 2, 6, 0, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco01, CafeType.Cafe0, 2, 6, 1, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco02, CafeType.Cafe0, 2, 6, 2, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco03, CafeType.Cafe0, 2, 6, 3, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco04, CafeType.Cafe0, 2, 6, 4, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco05, CafeType.Cafe0, 2, 6, 5, 500, false));

        facilities.Add(new FacilityInfo(FacilityType.Bg00, CafeType.Cafe0, 2, 2, 0, 0, true));
        facilities.Add(new FacilityInfo(FacilityType.Bg01, CafeType.Cafe0, 2, 2, 1, 1000, false));
        #endregion

        #region 레벨 1 매트 끗
        // Cafe1 uses its own facility types (DoorMat10 and so on), so its entries never share a
        // type with Cafe0's. Its first region holds 21 entries.
        facilities.Add(new FacilityInfo(FacilityType.DoorMat10, CafeType.Cafe1, 0, 3, 0, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorMat11, CafeType.Cafe1, 0, 3, 1, 500, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorMat12, CafeType.Cafe1, 0, 3, 2, 500, false));

        facilities.Add(new FacilityInfo(FacilityType.DoorDeco10, CafeType.Cafe1, 0, 2, 0, 750, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorDeco11, CafeType.Cafe1, 0, 2, 1, 750, false));

        facilities.Add(new FacilityInfo(FacilityType.Chair10, CafeType.Cafe1, 0, 3, 0, 700, false));
        facilities.Add(new FacilityInfo(FacilityType.Chair11, CafeType.Cafe1, 0, 3, 1, 700, false));
        facilities.Add(new FacilityInfo(FacilityType.Chair12, CafeType.Cafe1, 0, 3, 2, 700, false));

        facilities.Add(new FacilityInfo(FacilityType.TableColor10, CafeType.Cafe1, 0, 1, 0, 900, false));

        // Prices can differ inside one group: TableDeco10 carries 700, while TableDeco11 and
        // TableDeco12 carry 1000.
        facilities.Add(new FacilityInfo(FacilityType.TableDeco10, CafeType.Cafe1, 0, 3, 0, 700, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco11, CafeType.Cafe1, 0, 3, 1, 1000, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco12, CafeType.Cafe1, 0, 3, 2, 1000, false));

        facilities.Add(new FacilityInfo(FacilityType.WindowDeco10, CafeType.Cafe1, 0, 4, 0, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco11, CafeType.Cafe1, 0, 4, 1, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco12, CafeType.Cafe1, 0, 4, 2, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco13, CafeType.Cafe1, 0, 4, 3, 800, false));

        facilities.Add(new FacilityInfo(FacilityType.CounterMat10, CafeType.Cafe1, 0, 3, 0, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.CounterMat11, CafeType.Cafe1, 0, 3, 1, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.CounterMat12, CafeType.Cafe1, 0, 3, 2, 800, false));

        // At 1000 each, these two above-counter items share the highest price among Cafe1 entries
        // with TableDeco11 and TableDeco12.
        facilities.Add(new FacilityInfo(FacilityType.AboveCounter10, CafeType.Cafe1, 0, 2, 0, 1000, false));
        facilities.Add(new FacilityInfo(FacilityType.AboveCounter11, CafeType.Cafe1, 0, 2, 1, 1000, false));
        #endregion

        #region 레벨 2 매트
        // Cafe1's later regions repeat 8 entries: window decorations, the table colour and the
        // table decorations. They come in a different order from the first region, which changes
        // the order ForEach visits them but not what a lookup returns.
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco10, CafeType.Cafe1, 1, 4, 0, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco11, CafeType.Cafe1, 1, 4, 1, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco12, CafeType.Cafe1, 1, 4, 2, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco13, CafeType.Cafe1, 1, 4, 3, 800, false));

        facilities.Add(new FacilityInfo(FacilityType.TableColor10, CafeType.Cafe1, 1, 1, 0, 900, false));

        facilities.Add(new FacilityInfo(FacilityType.TableDeco10, CafeType.Cafe1, 1, 3, 0, 700, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco11, CafeType.Cafe1, 1, 3, 1, 1000, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco12, CafeType.Cafe1, 1, 3, 2, 1000, false));
        #endregion

        #region 레벨 3 매트
        // Identical to the level 2 block except for the third argument, which is 2.
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco10, CafeType.Cafe1, 2, 4, 0, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco11, CafeType.Cafe1, 2, 4, 1, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco12, CafeType.Cafe1, 2, 4, 2, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco13, CafeType.Cafe1, 2, 4, 3, 800, false));

        facilities.Add(new FacilityInfo(FacilityType.TableColor10, CafeType.Cafe1, 2, 1, 0, 900, false));

        facilities.Add(new FacilityInfo(FacilityType.TableDeco10, CafeType.Cafe1, 2, 3, 0, 700, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco11, CafeType.Cafe1, 2, 3, 1, 1000, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco12, CafeType.Cafe1, 2, 3, 2, 1000, false));
        #endregion

        #region 레벨 1
        // Cafe2's first region has 18 entries. Its door decoration and door mat are single-entry
        // groups carrying 1 and 0, and the DoorUpper types are added only for this cafe.
        facilities.Add(new FacilityInfo(FacilityType.DoorDeco20, CafeType.Cafe2, 0, 1, 0, 700, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorMat20, CafeType.Cafe2, 0, 1, 0, 700, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorUpper20, CafeType.Cafe2, 0, 3, 0, 1000, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorUpper21, CafeType.Cafe2, 0, 3, 1, 1000, false));
        facilities.Add(new FacilityInfo(FacilityType.DoorUpper22, CafeType.Cafe2, 0, 3, 2, 1000, false));

        facilities.Add(new FacilityInfo(FacilityType.Chair20, CafeType.Cafe2, 0, 2, 0, 800, false));
        facilities.Add(new FacilityInfo(FacilityType.Chair21, CafeType.Cafe2, 0, 2, 1, 800, false));

        // Cafe2 has four counter mats against three in each earlier cafe, so the fourth argument
        // here is 4.
        facilities.Add(new FacilityInfo(FacilityType.CounterMat20, CafeType.Cafe2, 0, 4, 0, 900, false));
        facilities.Add(new FacilityInfo(FacilityType.CounterMat21, CafeType.Cafe2, 0, 4, 1, 900, false));
        facilities.Add(new FacilityInfo(FacilityType.CounterMat22, CafeType.Cafe2, 0, 4, 2, 900, false));
        facilities.Add(new FacilityInfo(FacilityType.CounterMat23, CafeType.Cafe2, 0, 4, 3, 900, false));

        facilities.Add(new FacilityInfo(FacilityType.TableDeco20, CafeType.Cafe2, 0, 4, 0, 1200, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco21, CafeType.Cafe2, 0, 4, 1, 1200, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco22, CafeType.Cafe2, 0, 4, 2, 1200, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco23, CafeType.Cafe2, 0, 4, 3, 1200, false));

        // WindowDeco22 carries 1400 against 1300 for the other two in its group, and it keeps that
        // price in all three regions.
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco20, CafeType.Cafe2, 0, 3, 0, 1300, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco21, CafeType.Cafe2, 0, 3, 1, 1300, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco22, CafeType.Cafe2, 0, 3, 2, 1400, false));

        #endregion

        #region 레벨 2
        // Cafe2's level 2 and level 3 regions keep only the four table decorations and three
        // window decorations, 7 entries each. Door, chair and counter items have entries only in
        // the first region.
        facilities.Add(new FacilityInfo(FacilityType.TableDeco20, CafeType.Cafe2, 1, 4, 0, 1200, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco21, CafeType.Cafe2, 1, 4, 1, 1200, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco22, CafeType.Cafe2, 1, 4, 2, 1200, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco23, CafeType.Cafe2, 1, 4, 3, 1200, false));

        facilities.Add(new FacilityInfo(FacilityType.WindowDeco20, CafeType.Cafe2, 1, 3, 0, 1300, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco21, CafeType.Cafe2, 1, 3, 1, 1300, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco22, CafeType.Cafe2, 1, 3, 2, 1400, false));
        #endregion

        #region 레벨 3
        // The same seven entries again, with the third argument 2.
        facilities.Add(new FacilityInfo(FacilityType.TableDeco20, CafeType.Cafe2, 2, 4, 0, 1200, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco21, CafeType.Cafe2, 2, 4, 1, 1200, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco22, CafeType.Cafe2, 2, 4, 2, 1200, false));
        facilities.Add(new FacilityInfo(FacilityType.TableDeco23, CafeType.Cafe2, 2, 4, 3, 1200, false));

        facilities.Add(new FacilityInfo(FacilityType.WindowDeco20, CafeType.Cafe2, 2, 3, 0, 1300, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco21, CafeType.Cafe2, 2, 3, 1, 1300, false));
        facilities.Add(new FacilityInfo(FacilityType.WindowDeco22, CafeType.Cafe2, 2, 3, 2, 1400, false));
        #endregion
    }

    /// <summary>
    /// Calls the action once per entry in the order Init added them; adding or removing entries
    /// inside the action makes the list enumerator throw.
    /// </summary>
    public void ForEach(Action<FacilityInfo> action)
    {
        foreach(FacilityInfo info in facilities)
        {
            action(info);
        }
    }
}
