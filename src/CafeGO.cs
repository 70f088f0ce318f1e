/*
 * Shows one cafe's layout, with its floors, stairs, barista sprite and facility objects, based on
 * store and employee data. Init rebuilds facilityMap from the inspector list, keyed by facility
 * type and floor, and then refreshes the rooms, the barista and the facilities. UpdateFacilities
 * uses that map to show or hide each facility's objects by its use flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class CafeGO : MonoBehaviour {
	[System.Serializable] public struct FacilityGO
	{
		public FacilityType type;
		public int floor;
		public List<GameObject> go;
	}

	public SpriteAtlas stuffs;
	public CafeType type;
	public List<FacilityGO> facilities;
	public List<Transform> floors;
	public List<GameObject> stairs;
	public Image barista;
	private Dictionary<Pair<FacilityType, int>, List<GameObject>> facilityMap = new Dictionary<Pair<FacilityType, int>, List<GameObject>>();

	public void Init()
	{
		facilityMap.Clear();
		Singleton<OrderMng>.Instance.Init();
		foreach(FacilityGO facility in facilities)
		{
			facilityMap.Add(new Pair<FacilityType, int>(facility.type, facility.floor), facility.go);
		}
		// Moves the first floor to sibling index 2 so that it draws after the first two siblings;
		// ChangeRoomTo does the same for any floor.
		floors[0].SetSiblingIndex(2);
		UpdateRooms();
		ChangeBarista();
		gameObject.SetActive(true);
		UpdateFacilities();
	}

	public void ChangeBarista()
	{
		EmployeeInfo emp = Singleton<EmployeeDataMng>.Instance.Value.LastBarista;
		// With no recorded barista, the sprite for type A is used; the sprite name is the enum
		// name.
		EmployeeType type = (emp == null) ? EmployeeType.A : emp.type;
		barista.sprite = stuffs.GetSprite(type.ToString());
	}

	public void ChangeRoomTo(int i)
	{
		floors[i].SetSiblingIndex(2);
	}

	public void UpdateRooms()
	{
		// One upgrade shows the first stair, and two or more show both; with none the stairs are
		// left as they are.
		int floorCount = Singleton<StoreMng>.Instance.Value.Get(type).upgrade.Count;
		if(floorCount < 1)
		{
			return;
		}
		stairs[0].SetActive(true);
		if(floorCount > 1)
		{
			stairs[1].SetActive(true);
		}
	}

	public void UpdateFacilities()
	{
		Singleton<StoreMng>.Instance.Value.ForEach((type, info) =>
		{
			// Skips entries that belong to another cafe or that have no objects mapped for their
			// type and floor.
			if(this.type != info.cafeType || !facilityMap.ContainsKey(type)) return;
			if(!info.use)
			{
				foreach(GameObject go in facilityMap[type])
				{
					go.SetActive(false);
				}
				return;
			}
			foreach(GameObject go in facilityMap[type])
			{
				go.SetActive(true);
			}
		});
	}
}
