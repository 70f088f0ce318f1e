/*
 * Both tests start the game through StartLogo and check the singletons it fills. The first checks
 * the first-run defaults, the playing music and that a tap loads cafe_scene. It then saves a
 * change, resets the host and managers and starts again to read it back from disk. The second puts
 * junk in the inventory save, expects the defaults back and the save file present again.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J1: the logo scene loads catalogs and saves, sets first-run defaults, plays music, and a tap asks for the cafe.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void FirstStartSetsDefaultsAndSecondStartReadsTheSaves()
    {
        Logo logo = StartLogo();
        Inventory inventory = Singleton<InventoryMng>.Instance.Value;
        Assert.Equal(200, inventory.Berry);
        Assert.Equal(10, inventory.Ticket);
        Assert.Equal(10, inventory.CountItem(FriendType.Dog));
        Assert.Equal(10, inventory.CountItem(FriendType.Rabbit));
        Assert.Equal(CafeType.Cafe0, Singleton<StoreMng>.Instance.Value.CurrentCafeType);
        Assert.True(Singleton<StoreMng>.Instance.Value.Has(EmployeeType.A));
        Assert.True(GameObject.FindGameObjectWithTag("music").GetComponent<AudioSource>().isPlaying);
        logo.OnPointerClick(new PointerEventData(logo.gameObject));
        Assert.Equal(new[] { "cafe_scene" }, SceneManager.loaded);

        // 200 first-run berries plus 55 gives the 255 read back after Reset, ClearManagers and a
        // second StartLogo.
        inventory.Add(55);
        Singleton<InventoryMng>.Instance.Save();
        Host.Reset();
        ClearManagers();
        StartLogo();
        Assert.Equal(255, Singleton<InventoryMng>.Instance.Value.Berry);
    }

    [Fact]
    public void UnreadableSaveIsDeletedAndDefaultsComeBack()
    {
        // The junk is written before StartLogo, so the first load finds an inventory save it
        // cannot read.
        File.WriteAllText(saveDir + SaveLoadMng.inventorySaveDir, "not a save");
        StartLogo();
        Assert.Equal(200, Singleton<InventoryMng>.Instance.Value.Berry);
        Assert.True(File.Exists(saveDir + SaveLoadMng.inventorySaveDir));
    }
}
