using System;

public class EmployeeDataMng : Singleton<EmployeeDataMng>
{
	private EmployeeData data = new EmployeeData();

	public EmployeeData Value { get { return data; } }

	/// <summary>
	/// 직원 정보를 시리얼라이즈된 파일로부터 읽어옴
	/// </summary>
	public void Load()
	{
		data = SaveLoadMng.LoadEmployeeData();

		// The barista is read from the loaded store, so StoreMng.Load must run first. The close
		// time starts at now.
		if (data == null)
		{
			data = new EmployeeData();
			
			//초기 바리스타 설정
			data.ChangeBarista(Singleton<StoreMng>.Instance.Value.Get(EmployeeType.A));
			//카페 마감 시간 설정
			data.ChangeCafeCloseTime(DateTime.Now);
			
			Save();
		}
	}

	/// <summary>
	/// 실시간으로 게임 정보를 시리얼라이즈하여 파일 저장
	/// </summary>
	public void Save()
	{
		SaveLoadMng.SaveEmployeeData(Value);
	}
}
