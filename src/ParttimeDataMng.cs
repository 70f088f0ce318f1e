using UnityEngine;
using System;

public class ParttimeDataMng : Singleton<ParttimeDataMng>
{
	//비용 = (short)parttime - 1
	public readonly int[] parttimeCost = new int[] { 15, 20, 25, 30, 35 };
	/// <summary>
	/// Every part-time interval is one hour.
	/// </summary>
	public TimeSpan babysitterInterval = new TimeSpan(1, 0, 0);
	public TimeSpan sandwichInterval = new TimeSpan(1, 0, 0);
	public TimeSpan deliveryInterval = new TimeSpan(1, 0, 0);
	public TimeSpan salonInterval = new TimeSpan(1, 0, 0);

	ParttimeData data = new ParttimeData();
	public ParttimeData Value { get { return data; } }

	/// <summary>
	/// 아르바이트 정보를 시리얼라이즈된 파일로부터 읽어옴
	/// </summary>
	public void Load()
	{
		//읽기
		data = SaveLoadMng.LoadParttimeData();

		// 비었으면 초기 설정
		if (data == null)
		{
			// Unlike most managers here, fresh data is not written until Save is called.
			data = new ParttimeData();
		}
	}

	/// <summary>
	/// 실시간으로 게임 정보를 시리얼라이즈하여 파일 저장
	/// </summary>
	public void Save()
	{
		//씨리얼라이즈
		SaveLoadMng.SaveParttimeData (Value);
	}
}
