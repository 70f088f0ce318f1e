/*
 * Runs the tree game's dish-picking panel. Load fills paged baskets with one MenuUI per inventory
 * entry, a click on a dish opens the MenuSelect panel beside it, and ChooseMat puts that dish into
 * one of six slots, three per eat type, with a check mark. ClickToTable takes each chosen dish out
 * of the inventory and hands the slot array to the TreeGame. The slot array survives Close and is
 * cleared only by PerfactClose, so choices carry over when the panel is reopened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TreeMenuSelect : Board, IPointerClickHandler
{
    readonly string basketPath = "prefab/tree/PagesBasket";

    Transform menuSelect;
    Transform check;
    GameObject cantChoose;

    TreeGame treeGame;
    MenuInfo curMenu;
    bool isClicked;

    List<MenuUI> menus = new List<MenuUI>();
    /// <summary>
    /// Slots 0-2 and 3-5 are the two halves chosen by EatType in ChooseMat; a null entry is an
    /// empty slot.
    /// </summary>
    MenuInfo[] menu = new MenuInfo[6];
    public void Load()
    {
        // Load toggles: calling it while the panel is shown hides and closes it instead of
        // refilling it.
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            Close();
            return;
        }
        gameObject.SetActive(true);

        // Children and the TreeGame are looked up once, on the first open; the TreeGame is on a
        // sibling named RythmGame under the same parent.
        if (menuSelect == null)
        {
            menuSelect = transform.Find("MenuSelect");
            check = menuSelect.Find("Check");
            treeGame = transform.parent.Find("RythmGame").GetComponent<TreeGame>();
            cantChoose = transform.Find("CantChoose").gameObject;
            cantChoose.SetActive(false);
        }
        isClicked = false;
        menuSelect.gameObject.SetActive(false);

        Singleton<InventoryMng>.Instance.Value.ForEach(info =>
        {
            MenuUI inventoryUI = MenuUI.BuildCnt(info);
            menus.Add(inventoryUI);
        });

        // With an empty inventory the None message is shown and no pages are built.
        if (menus.Count == 0)
        {
            transform.Find("None").gameObject.SetActive(true);
            return;
        }

        IEnumerable<GameObject> objs = menus.Select(go => go.gameObject);
        Load(objs.ToArray(), basketPath, 20, 0, GameObject.Find("PagesBasket").transform, -1);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked) return;

        var go = eventData.pointerCurrentRaycast.gameObject;
        // Only hits on a MenuUI count, so clicks on the background or on other images do nothing.
        if (go.GetComponent<MenuUI>() == null) return;

        isClicked = true;

        curMenu = go.GetComponent<MenuUI>().info;

        menuSelect.gameObject.SetActive(true);
        // The choice panel opens 200 units left of the clicked dish, at the same height.
        menuSelect.localPosition =
            new Vector2(go.transform.localPosition.x - 200, go.transform.localPosition.y);

        isClicked = false;
    }

    /// <summary>
    /// mat is the slot index within the dish's own half (0-2), and checkIdx is the matching check mark.
    /// Example: a sweet dish with mat 1 uses menu[4] and check 1, and a savoury one uses menu[1]
    /// and check 4.
    /// </summary>
    public void ChooseMat(int mat)
    {
        int checkIdx = mat;
        if (curMenu.Meta.Eat == EatType.Eat)
            mat += 3;
        else
            checkIdx += 3;
        if (menu[mat] != null)
        {
            check.GetChild(checkIdx).gameObject.SetActive(false);
            menu[mat] = null;
            return;
        }
        // Only adding is checked against stock; removing a dish above needs no check.
        if (!CanChoose())
        {
            cantChoose.SetActive(true);
            // The warning hides itself after one second through WaitSeconds.
            StartCoroutine(WaitSeconds(() => cantChoose.SetActive(false)));
            return;
        }

        check.GetChild(checkIdx).gameObject.SetActive(true);
        menu[mat] = curMenu;
    }

    public void ClickSelect()
    {
        menuSelect.gameObject.SetActive(false);
    }

    public void ClickToTable()
    {
        for (int i = 0; i < 6; i++)
        {
            // Each filled slot subtracts one, so a dish placed in two slots costs two from the
            // inventory.
            if (menu[i] != null)
                Singleton<InventoryMng>.Instance.Value.Sub(menu[i].Meta.Type);
        }
        treeGame.AddMenu(menu);
        Close();
    }

    bool CanChoose()
    {
        int cnt = 0;
        for (int i = 0; i < 6; i++)
            if (menu[i] != null && menu[i].Meta.Type == curMenu.Meta.Type) cnt++;

        // Another copy is allowed only while the owned count exceeds the copies already slotted:
        // with Cnt 2 and two slots holding that type, cnt is 2 and the choice is refused.
        if (curMenu.Cnt > cnt) return true;
        return false;
    }

    public override void Close()
    {
        base.Close();
        // The list is emptied so the next Load builds fresh tiles rather than adding to the old
        // ones.
        menus.Clear();
        if (cantChoose != null) cantChoose.SetActive(false);
        gameObject.SetActive(false);
    }

    public void PerfactClose()
    {
        Close();

        menu = new MenuInfo[6];
        if(check != null) for (int i = 0; i < 6; i++) check.GetChild(i).gameObject.SetActive(false);
    }

    public void ToCafe()
    {
        // Time scale is set back to 1 before leaving, so the cafe scene starts at normal speed.
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("cafe_scene");
    }

    IEnumerator WaitSeconds(Action action)
    {
        yield return new WaitForSeconds(1);
        action();
    }
}
