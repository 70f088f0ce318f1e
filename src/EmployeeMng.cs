/*
 * Builds a fixed table of four EmployeeInfo records, one per EmployeeType, on the first Init call.
 * Callers then read it through Value, look up a record by type (List.Find's default when the type
 * is absent), or pass an action to ForEach.
 */
using System.Collections.Generic;
using System;

public class EmployeeMng : Singleton<EmployeeMng>
{
    List<EmployeeInfo> employees = new List<EmployeeInfo>();
    public List<EmployeeInfo> Value { get => employees; }

    public EmployeeInfo GetEmployeeInfo(EmployeeType type)
    {
        return employees.Find(m => m.type == type);
    }

    public void Init()
    {
        // A non-empty list means Init already ran, so returning here keeps the four records from
        // being added again.
        if (employees.Count != 0)
            return;

        employees.Add(new EmployeeInfo(EmployeeType.A, 1, 0));
        employees.Add(new EmployeeInfo(EmployeeType.B, 2, 2000));
        employees.Add(new EmployeeInfo(EmployeeType.C, 3, 3000));
        employees.Add(new EmployeeInfo(EmployeeType.D, 4, 4000));
    }

    /// <summary>
    /// Calls the action once per record in insertion order; adding or removing records inside the
    /// action makes the list enumerator throw.
    /// </summary>
    public void ForEach(Action<EmployeeInfo> action)
    {
        foreach(EmployeeInfo info in employees)
        {
            action(info);
        }
    }
}
