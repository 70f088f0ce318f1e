/*
 * Saved employee state: the last barista chosen and the time the cafe was closed, each saved
 * through EmployeeDataMng when changed. GetBerry turns the time away into a berry payout for that
 * barista.
 */
using System;
using UnityEngine;

[Serializable]
public class EmployeeData : VersionSave
{
    private EmployeeInfo lastBarista;
    public EmployeeInfo LastBarista => lastBarista;
    private DateTime cafeCloseTime;
    public DateTime CafeCloseTime => cafeCloseTime;
    public void ChangeBarista(EmployeeInfo info)
    {
        lastBarista = info;
        EmployeeDataMng.Instance.Save();
    }
    public void ChangeCafeCloseTime(DateTime time)
    {
        cafeCloseTime = time;
        EmployeeDataMng.Instance.Save();
    }
    // hour * (times + level)
    public int GetBerry()
    {
        if (lastBarista != null)
        {
            // Whole hours since closing times (4 + level): 5 hours at level 2 gives 5 * 6 = 30,
            // capped to 20. Level 3 returns -1, which EmployeeGet treats as an item reward, and
            // levels outside 1 to 4 have no cap.
            int result = (int)(DateTime.Now.Subtract(cafeCloseTime).TotalMinutes / 60) * (4 + lastBarista.level);
            switch (lastBarista.level)
            {
                case 1:
                    if (result > 15)
                        result = 15;
                    break;
                case 2:
                    if (result > 20)
                        result = 20;
                    break;
                case 3:
                    result = -1;
                    break;
                case 4:
                    if (result > 30)
                        result = 30;
                    break;
            }
            return result;
        }
        else
        {
            // Without a barista the type A info is assigned, though not saved here, and no berries
            // are paid.
            lastBarista = EmployeeMng.Instance.GetEmployeeInfo(EmployeeType.A);
            return 0;
        }
    }
}
