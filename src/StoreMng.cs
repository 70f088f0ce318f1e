/*
 * Owns the saved store. On first run it fills the store with the Cafe0 info, employee A, three
 * Bg00 facilities for Cafe0 at indices 0 to 2 and the first star entry, then saves it.
 */
using UnityEngine;

public class StoreMng : Singleton<StoreMng>
{
    Store store = new Store();
    public Store Value { get { return store; } }

    /// <summary>
    /// 스토어 정보를 시리얼라이즈된 파일로부터 읽어옴
    /// </summary>
    public void Load()
    {
        store = SaveLoadMng.LoadStore();

        // 스토어 초기 설정
        if (store == null)
        {
            store = new Store();

            // These lookups need the CafeDataMng, EmployeeMng, FacilityMng and StarMng data to be
            // ready. EmployeeDataMng's first-run setup reads employee A back from this store, so
            // this Load has to run before that one.
            store.Add(Singleton<CafeDataMng>.Instance.GetCafeInfo(CafeType.Cafe0));

            store.Add(Singleton<EmployeeMng>.Instance.GetEmployeeInfo(EmployeeType.A));
            store.Add(Singleton<FacilityMng>.Instance.GetFacilityInfo(FacilityType.Bg00, CafeType.Cafe0, 0));
            store.Add(Singleton<FacilityMng>.Instance.GetFacilityInfo(FacilityType.Bg00, CafeType.Cafe0, 1));
            store.Add(Singleton<FacilityMng>.Instance.GetFacilityInfo(FacilityType.Bg00, CafeType.Cafe0, 2));
            store.Star.StarSet(Singleton<StarMng>.Instance.Info[0]);

			Save();
		}
    }

    /// <summary>
    /// 실시간으로 스토어 정보를 시리얼라이즈하여 파일 저장
    /// </summary>
    public void Save()
    {
        SaveLoadMng.SaveStore(Value);
    }
}
