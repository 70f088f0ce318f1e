/*
 * Lists each entry from StoreMng's ForEach as an employee card in a scrolling row, and lets the
 * player choose which one works as barista. Load lays the cards out left to right, pre-selects the
 * one matching the last barista, and widens the scroll content once the row is longer than
 * minLength. A click moves the selection frame and remembers the employee. Close applies that
 * choice to the Barista object, EmployeeDataMng and the current cafe, then destroys the cards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.U2D;

public class ChangeBarista : MonoBehaviour, IPointerClickHandler 
{
    public SpriteAtlas stuff, employeeStuff;
    public CafeMng cafeMng;

    List<EmployeeUI> employees = new List<EmployeeUI>();

    /// <summary>
    /// Row width below which the content's size is left unchanged.
    /// </summary>
    readonly float minLength = 1041.6f;

    RectTransform content;

    float length;

    bool isClicked;

    EmployeeInfo employee;
    GameObject selected;
    Barista barista;

    public void Load()
    {
        gameObject.SetActive(true);
        content = GameObject.Find("Content").GetComponent<RectTransform>();
        barista = transform.parent.Find("BaristaObj").GetComponent<Barista>();
        length = 0;

        Singleton<StoreMng>.Instance.Value.ForEach((type, info) =>
        {
            EmployeeUI go = EmployeeUI.BuildWithB(info, new Vector2(length, 0), content);
            go.GetComponent<Image>().sprite = employeeStuff.GetSprite(type.ToString() + "b");
            employees.Add(go);

            if(info.type == Singleton<EmployeeDataMng>.Instance.Value.LastBarista.type)
            {
                employee = info;
                SetSelected(go.transform);
            }

            // Example: cards 400 wide sit at x 0, 400 and 800; after the third card, length is
            // 1200, which is above 1041.6, so the content becomes 1200 by 597.
            length += go.rectTrans.sizeDelta.x;
            if(length > minLength)
            {
                content.sizeDelta = new Vector2(length, 597);
            }
        });
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked) return;

        GameObject clicked = eventData.pointerCurrentRaycast.gameObject;

        if (clicked.GetComponent<EmployeeUI>() == null) return;

        isClicked = true;

        employee = clicked.GetComponent<EmployeeUI>().info;

        SetSelected(clicked.transform);

        isClicked = false;
    }

    public void SetSelected(Transform parent)
    {
        // A single frame object is reused and moved between cards.
        if(selected == null)
        {
            selected = new GameObject();
            var rect = selected.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.sizeDelta = new Vector2(500, 900);
            rect.localScale = new Vector2(1, 1);
            rect.localPosition = new Vector2(250, -150);
            selected.AddComponent<Image>().sprite = stuff.GetSprite("selected");
        }
        else
        {
            selected.transform.SetParent(parent, false);
            selected.transform.localPosition = new Vector2(250, -150);
        }
        
    }


    public void Close()
    {
        // The choice only takes effect here, so closing the board is what changes the barista.
        barista.ChangeBarista(employee.type);
        Singleton<EmployeeDataMng>.Instance.Value.ChangeBarista(employee);
        cafeMng.curCafe.ChangeBarista();


        gameObject.SetActive(false);

        foreach (var go in employees)
        {
            Destroy(go.gameObject);
        }

        employees.Clear();
    }
}
