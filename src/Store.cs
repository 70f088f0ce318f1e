using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved cafe state: the current cafe, owned cafes, facilities, employees and star rank.
/// </summary>
[System.Serializable]
public class Store : VersionSave
{
    private CafeType currectCafeType;

    public CafeType CurrentCafeType { get { return currectCafeType; } }
    public StarInfo Star { get { return star; } }

    private Dictionary<CafeType, Cafe> cafes = new Dictionary<CafeType, Cafe>();
    /// <summary>
    /// Facilities are keyed by type and floor, so one per type on each floor.
    /// </summary>
    private Dictionary<Pair<FacilityType, int>, FacilityInfo> facilites = new Dictionary<Pair<FacilityType, int>, FacilityInfo>();
    private Dictionary<EmployeeType, EmployeeInfo> employees = new Dictionary<EmployeeType, EmployeeInfo>();
    /// <summary>
    /// Made through StarInfo's parameterless constructor, which reads StarMng.
    /// </summary>
    private StarInfo star = new StarInfo();

    public Cafe Get(CafeType type)
    {
        if (!cafes.ContainsKey(type))
        {
            return null;
        }
        return cafes[type];
    }

    public FacilityInfo Get(Pair<FacilityType, int> type)
    {
        if (!facilites.ContainsKey(type))
        {
            return null;
        }
        return facilites[type];
    }

    public EmployeeInfo Get(EmployeeType type)
    {
        if (!employees.ContainsKey(type))
        {
            return null;
        }
        return employees[type];
    }

    public void ForEach(Action<CafeType, Cafe> action)
    {
        foreach (CafeType type in cafes.Keys)
        {
            action.Invoke(type, cafes[type]);
        }
    }

    public void ForEach(Action<Pair<FacilityType, int>, FacilityInfo> action)
    {
        foreach (Pair<FacilityType, int> type in facilites.Keys)
        {
            action.Invoke(type, facilites[type]);
        }
    }

    public void ForEach(Action<EmployeeType, EmployeeInfo> action)
    {
        foreach (EmployeeType type in employees.Keys)
        {
            action.Invoke(type, employees[type]);
        }
    }

    /// <summary>
    /// Adding a cafe of a kind already owned replaces it.
    /// </summary>
    public void Add(Cafe cafe)
    {
        if (cafes.ContainsKey(cafe.type))
        {
            cafes[cafe.type] = cafe;
        }
        else
        {
            cafes.Add(cafe.type, cafe);
        }
        StoreMng.Instance.Save();
    }
    /// <summary>
    /// Replaces any facility with the same type and floor.
    /// </summary>
    public void Add(FacilityInfo facil)
    {
        Pair<FacilityType, int> type = new Pair<FacilityType, int>(facil.type, facil.floor);

        if (facilites.ContainsKey(type))
        {
            facilites[type] = facil;
        }
        else
        {
            facilites.Add(type, facil);
        }
        StoreMng.Instance.Save();
    }
    public void Add(EmployeeInfo employee)
    {
        if (employees.ContainsKey(employee.type))
        {
            employees[employee.type] = employee;
        }
        else
        {
            employees.Add(employee.type, employee);
        }
        StoreMng.Instance.Save();
    }

    public void SetCurrentCafe(CafeType type)
    {
        this.currectCafeType = type;
        StoreMng.Instance.Save();
    }

    /// <summary>
    /// Changes only the stored facility with the same type and floor; does nothing when none is
    /// stored.
    /// </summary>
    public void SetFacility(FacilityInfo facil, bool use)
    {
        Pair<FacilityType, int> type = new Pair<FacilityType, int>(facil.type, facil.floor);

        if (!facilites.ContainsKey(type))
        {
            return;
        }
        facilites[type].use = use;
        StoreMng.Instance.Save();
    }

    public bool Has(EmployeeType type)
    {
        if (employees.ContainsKey(type))
        {
            return true;
        }
        return false;
    }

    public bool Has(Pair<FacilityType, int> type)
    {
        if (facilites.ContainsKey(type))
        {
            return true;
        }
        return false;
    }

    public bool Has(CafeType type)
    {
        if (cafes.ContainsKey(type))
        {
            return true;
        }
        return false;
    }
}
