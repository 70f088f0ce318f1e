/*
 * Stores each game-state object in its own file under Application.persistentDataPath using
 * BinaryFormatter. The typed Save and Load methods only choose the file name. The managers' Load
 * methods treat a null result as a first run and build defaults, so a missing file and an
 * unreadable file both end in fresh state.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveLoadMng
{
	/// <summary>
	/// Each name starts with a slash because it is appended straight onto persistentDataPath.
	/// </summary>
	public static string inventorySaveDir = "/cafe_inventory.save";
	public static string storeSaveDir = "/cafe_store.save";
	public static string parttimeSaveDir = "/cafe_parttime.save";
	public static string employeeSaveDir = "/cafe_employee.save";
	public static string timeSaveDir = "/cafe_time.save";
	public static string settingSaveDir = "/cafe_setting.save";
    public static string myfrdSaveDir = "/cafe_myfrd.save";
	public static string buyinfoSaveDir = "/cafe_buyinfo.save";

	public static void SaveInventory(Inventory inventory)
	{
		Save(inventory, inventorySaveDir);
	}

	public static void SaveStore(Store store)
	{
		Save(store, storeSaveDir);
	}

	public static void SaveParttimeData(ParttimeData parttime)
	{
		Save(parttime, parttimeSaveDir);
	}

	public static void SaveEmployeeData(EmployeeData employee)
	{
		Save(employee, employeeSaveDir);
	}

	public static void SaveTimeInfo(TimeInfo timeInfo)
	{
		Save(timeInfo, timeSaveDir);
	}

	public static void SaveSetting(SettingInfo setting)
	{
		Save(setting, settingSaveDir);
	}

    public static void SaveMyFrd(MyFrd myfrd)
    {
        Save(myfrd, myfrdSaveDir);
    }

	public static void SaveBuyInfo(BuyInfo buyInfo)
	{
		Save(buyInfo, buyinfoSaveDir);
	}

	public static Inventory LoadInventory()
	{
		Inventory inventory = Load<Inventory>(inventorySaveDir);

		if (inventory != null)
		{
			return inventory;
		}

		return null;
	}

	public static BuyInfo LoadBuyInfo()
	{
		BuyInfo val = Load<BuyInfo>(buyinfoSaveDir);

		if (val != null)
		{
			return val;
		}

		return null;
	}

    public static MyFrd LoadMyFrd()
    {
        return Load<MyFrd>(myfrdSaveDir);
    }

	public static Store LoadStore()
	{
		return Load<Store>(storeSaveDir);
	}

	public static ParttimeData LoadParttimeData()
	{
		return Load<ParttimeData>(parttimeSaveDir);
	}

	public static EmployeeData LoadEmployeeData()
	{
		return Load<EmployeeData>(employeeSaveDir);
	}

	public static TimeInfo LoadTimeInfo()
	{
		return Load<TimeInfo>(timeSaveDir);
	}

	public static SettingInfo LoadSetting()
	{
		return Load<SettingInfo>(settingSaveDir);
	}

	/// <summary>
	/// 시리얼라이즈 처리
	/// </summary>
	private static void Save(object objSaveLoad, string saveDir)
	{
		// A null object leaves the existing file untouched.
		if (objSaveLoad == null)
			return;

		BinaryFormatter bf = new BinaryFormatter();
		// FileMode.Create truncates an existing file, so each save replaces all of the previous
		// contents.
		FileStream file = new FileStream(Application.persistentDataPath + saveDir, FileMode.Create);

		try
		{
			bf.Serialize(file, objSaveLoad);
		}
		finally
		{
			file.Close();
		}
	}

	/// <summary>
	/// 역직렬화 처리
	/// </summary>
	private static T Load<T>(string saveDir)
	{
		// With no file the method returns default(T), which is null for these classes.
		if (!File.Exists(Application.persistentDataPath + saveDir))
		{
			// 파일이 없다는 것은 이전 저장 파일이 없는 것이나 마찬가지이다.
			return default(T);
		}

		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = new FileStream(Application.persistentDataPath + saveDir, FileMode.Open);

		T info = default(T);

		try
		{
			// The cast throws if the file holds another type; only SerializationException is
			// caught below, so other errors reach the caller.
			info = (T)bf.Deserialize(file);
		}
		catch (System.Runtime.Serialization.SerializationException e)
		{
			// A corrupt file is logged and deleted, so this call returns null and the next Load
			// also finds no file, which lets the manager start fresh.
			Debug.Log("failed to deserialize. Reason : " + e.Message);

			file.Close();

			// 역직렬화 오류 시 기존 저장 파일 삭제하여 Invetory, Shop 클래스 오류 죽는 문제 방지
			File.Delete(Application.persistentDataPath + saveDir);
		}
		finally
		{
			file.Close();
		}

		return info;
	}
}
