/*
 * Builds an employee card under a given parent: a blank 500x597 Image placed by its top-left
 * corner at pos, with an EmployeeUI on it that holds the info.
 */
using UnityEngine;

public class EmployeeUI : UIItem
{
    public EmployeeInfo info;

    public static EmployeeUI BuildWithB(EmployeeInfo info,Vector2 pos, Transform parent)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();
        // Passing false keeps local values, so the anchors, size and pos set below are read in the
        // parent's space.
        rectTrans.SetParent(parent, false);
        rectTrans.pivot = new Vector2(0, 1);
        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.sizeDelta = new Vector2(500, 597);
        rectTrans.localScale = new Vector3(1, 1, 0);
        rectTrans.localPosition = pos;

        go.AddComponent<UnityEngine.UI.Image>();

        EmployeeUI result = go.AddComponent<EmployeeUI>();
        result.info = info;
        go.name = info.type.ToString();

        return result;
    }
}
