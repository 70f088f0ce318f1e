/*
 * Persists the player's cafes, facilities, employees, current cafe and star rank, saving through
 * StoreMng after every change. Cafes and employees are keyed by their type and facilities by a
 * Pair of type and floor, so adding an entry with an existing key replaces the old one. The star
 * field is built with StarInfo's parameterless constructor, so StarMng.Instance must be ready
 * whenever a Store is created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Store : VersionSave
{
    private CafeType currectCafeType;

    public CafeType CurrentCafeType { get { return currectCafeType; } }
    public StarInfo Star { get { return star; } }

    private Dictionary<CafeType, Cafe> cafes = new Dictionary<CafeType, Cafe>();
    /// <summary>
    /// The key leaves out cafeType and idx, so two facilities of the same type on one floor share a
    /// single slot.
    /// </summary>
    private Dictionary<Pair<FacilityType, int>, FacilityInfo> facilites = new Dictionary<Pair<FacilityType, int>, FacilityInfo>();
    private Dictionary<EmployeeType, EmployeeInfo> employees = new Dictionary<EmployeeType, EmployeeInfo>();
    private StarInfo star = new StarInfo();

    public Cafe Get(CafeType type)
    {
        if (!cafes.ContainsKey(type))
        {
            return null;
        }
        return cafes[type];
    }

    public FacilityInfo Get(Pair<FacilityType, int> key)
    {
        if (!facilites.ContainsKey(key))
        {
            return null;
        }
        return facilites[key];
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
        foreach (Pair<FacilityType, int> key in facilites.Keys)
        {
            action.Invoke(key, facilites[key]);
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
    /// Overwrites any cafe of the same type, which resets its price, counts and upgrade to the new
    /// object's values.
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
    public void Add(FacilityInfo facil)
    {
        // The key is built from the facility's type and floor only.
        Pair<FacilityType, int> key = new Pair<FacilityType, int>(facil.type, facil.floor);

        if (facilites.ContainsKey(key))
        {
            facilites[key] = facil;
        }
        else
        {
            facilites.Add(key, facil);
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

    /// <summary>
    /// Accepts any CafeType, whether or not a cafe of that type is held.
    /// </summary>
    public void SetCurrentCafe(CafeType type)
    {
        this.currectCafeType = type;
        StoreMng.Instance.Save();
    }

    /// <summary>
    /// Sets use on the stored facility with the same type and floor, not on the passed object; an
    /// unknown key returns without saving.
    /// </summary>
    public void SetFacility(FacilityInfo facil, bool use)
    {
        Pair<FacilityType, int> key = new Pair<FacilityType, int>(facil.type, facil.floor);

        if (!facilites.ContainsKey(key))
        {
            return;
        }
        facilites[key].use = use;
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

    public bool Has(Pair<FacilityType, int> key)
    {
        if (facilites.ContainsKey(key))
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
