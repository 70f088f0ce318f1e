/*
 * Records the current local time as the cafe's close time.
 */
using UnityEngine;
using System;

public class CloseCafe : MonoBehaviour
{
	public void Close()
	{
		Singleton<EmployeeDataMng>.Instance.Value.ChangeCafeCloseTime(DateTime.Now);
	}
}
