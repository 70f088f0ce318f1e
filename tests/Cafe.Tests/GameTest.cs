using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine stand-in, a fresh save folder, and the game's managers
/// loaded as the logo scene loads them.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "cafe-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = saveDir;
        ClearManagers();
    }

    /// <summary>Starts every manager afresh, so that the next load reads the save folder.</summary>
    protected static void ClearManagers()
    {
        Singleton<ScreenMng>.Instance.Clear();
        Singleton<StarMng>.Instance.Clear();
        Singleton<StarMng>.Instance.Init(); // a new Store reads the first star rank
        Singleton<ItemMng>.Instance.Clear();
        Singleton<EmployeeMng>.Instance.Clear();
        Singleton<FacilityMng>.Instance.Clear();
        Singleton<CafeDataMng>.Instance.Clear();
        Singleton<UpgradeMng>.Instance.Clear();
        Singleton<FriendMng>.Instance.Clear();
        Singleton<StoreMng>.Instance.Clear();
        Singleton<MyFrdMng>.Instance.Clear();
        Singleton<MaterialMng>.Instance.Clear();
        Singleton<MenuMng>.Instance.Clear();
        Singleton<InventoryMng>.Instance.Clear();
        Singleton<ParttimeDataMng>.Instance.Clear();
        Singleton<EmployeeDataMng>.Instance.Clear();
        Singleton<TimeMng>.Instance.Clear();
        Singleton<SettingMng>.Instance.Clear();
        Singleton<BuyMng>.Instance.Clear();
        Singleton<OrderMng>.Instance.Clear();
    }

    /// <summary>The logo scene: the music player tagged "music" and the logo, whose Awake loads the game.</summary>
    protected static Logo StartLogo()
    {
        var music = new GameObject("Music") { tag = "music" };
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicController>();
        Logo logo = new GameObject("Logo").AddComponent<Logo>();
        Host.Frame();
        return logo;
    }

    /// <summary>A named UI object under the parent (a root when null), as a scene holds it.</summary>
    protected static GameObject Ui(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>().SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    protected static T Ui<T>(Transform parent, string name, bool active = true) where T : Component => Ui(parent, name, active).AddComponent<T>();

    public virtual void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(saveDir, true); } catch (IOException) { }
    }
}
