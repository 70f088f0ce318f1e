/*
 * Prepares the data managers on the startup screen: Awake first builds the static tables with Init
 * calls, then restores stored state with Load calls. Start plays music if the loaded settings ask
 * for it. A pointer click then loads cafe_scene, but only once Start has run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Set to true only at the end of Start, so a click that arrives before then is ignored.
    /// </summary>
    bool loadDone=false;
    void Awake()
    {
        Singleton<ScreenMng>.Instance.Init();

        Singleton<StarMng>.Instance.Init();
        Singleton<ItemMng>.Instance.Init();
        Singleton<EmployeeMng>.Instance.Init();
        Singleton<FacilityMng>.Instance.Init();
        Singleton<CafeDataMng>.Instance.Init();
        Singleton<UpgradeMng>.Instance.Init();
        Singleton<FriendMng>.Instance.Init();
        
        Singleton<StoreMng>.Instance.Load();
        Singleton<MyFrdMng>.Instance.Load();
        
        Singleton<MaterialMng>.Instance.Init();
        Singleton<MenuMng>.Instance.Init();

        Singleton<InventoryMng>.Instance.Load();
        Singleton<ParttimeDataMng>.Instance.Load();
        Singleton<EmployeeDataMng>.Instance.Load();
        Singleton<TimeMng>.Instance.Load();

        Singleton<SettingMng>.Instance.Load();
        Singleton<BuyMng>.Instance.Load();
    }

    void Start()
    {
        // Reads the settings SettingMng loaded during Awake, which Unity runs before Start. This
        // needs an object tagged music that carries a MusicController.
        if (Singleton<SettingMng>.Instance.Value.PlayMusic)
            GameObject.FindGameObjectWithTag("music").GetComponent<MusicController>().PlayMusic();
        loadDone = true;
    }

    public void ToCafe()
    {
        SceneManager.LoadScene("cafe_scene");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Ignores clicks until Start has finished.
        if (loadDone)
            ToCafe();
    }
}
