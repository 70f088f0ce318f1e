/*
 * Drives the cafe scene. On Awake it sets up the star displays and either hands over to the
 * tutorial or pays out employee berries, sets the time and builds the current cafe. UpdateCafeGO
 * rebuilds only when the cafe type changes: it clears customers, hides the other cafe objects and
 * initialises the matching one and its customers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CafeMng : MonoBehaviour {
	public CustomerMng customerMng;
	public GameObject employeeGet;
	public List<CafeGO> cafeGos;
	public StarShow starShow1, starShow2;
	public CafeTutorial tutorial;
	public CafeGO curCafe;

	public void UpdateCafeGO(CafeType cafeType)
	{
		// Does nothing when the requested cafe is already shown, so customers are not cleared.
		if(curCafe == null || cafeType != curCafe.type)
		{
			customerMng.RemoveAll();
			foreach(CafeGO cafeGo in cafeGos)
			{
				if(cafeType != cafeGo.type)
				{
					cafeGo.gameObject.SetActive(false);
					continue;
				}
				// The matching cafe is not activated here; CafeGO.Init activates it.
				curCafe = cafeGo;
			}
			curCafe.Init();
			customerMng.Init(curCafe.type, curCafe.floors);
		}
	}

	private void CheckGet()
	{
		int pay = 0;
		// GetBerry returns the amount earned; the popup is shown only when it is non-zero.
		if((pay = Singleton<EmployeeDataMng>.Instance.Value.GetBerry()) != 0)
		{
			employeeGet.GetComponent<EmployeeGet>().Load(pay);
		}
	}

	public void OnClickUpgrade()
	{
		Singleton<StoreMng>.Instance.Value.Get(curCafe.type).upgrade.Upgrade();
		Singleton<StoreMng>.Instance.Save();
	}

	private void Awake()
	{
		Load();
	}

	private void Load()
	{
		starShow1.Init();
		starShow2.Init();
		if(Singleton<SettingMng>.Instance.Value.IsTutorial)
		{
			tutorial.StartTutorial();
			// During the tutorial the berry payout, time setup and cafe build are all skipped.
			return;
		}
		CheckGet();
		Singleton<TimeMng>.Instance.Value.SetMatDisTime();
		UpdateCafeGO(Singleton<StoreMng>.Instance.Value.CurrentCafeType);
	}

	private void OnApplicationQuit()
	{
		Singleton<EmployeeDataMng>.Instance.Value.ChangeCafeCloseTime(DateTime.Now);
	}
}
