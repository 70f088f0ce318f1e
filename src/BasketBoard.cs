/*
 * Shows the current cafe's menu items as paged cards and lets the player pick one and make it from
 * stocked materials. Load builds a MenuUI for every menu of the current cafe type and hands the
 * card objects to the Board base for paging. A click marks a card as the chosen menu. ClickGet
 * then spends one of each required material, adds the menu to the inventory and asks the sibling
 * MakeBoard to refresh its material cards. Close empties the card list so the next Load starts
 * fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using System.Collections.Generic;
using System.Linq;
using System;

public class BasketBoard : Board, IPointerClickHandler
{
    public SpriteAtlas stuff;
    public CafeMng cafeMng;
    
    MakeBoard makeBoard;

    GameObject needSelect;
    GameObject needMats;


    GameObject selected;
    MenuUI menu;
    bool isClicked;

    readonly string basketPath = "prefab/cafe/PagesBasket";

    List<MenuUI> menus = new List<MenuUI>();

    public void Load()
    {
        gameObject.SetActive(true);
        // The lookups run on the first Load; later Loads reuse the cached references.
        if (makeBoard == null || needSelect == null || needMats == null)
        {
            makeBoard = transform.parent.Find("MakeBoard").GetComponent<MakeBoard>();
            needSelect = transform.Find("NeedSelect").gameObject;
            needMats = transform.Find("NeedMats").gameObject;
        }

        isClicked = false;
        needSelect.SetActive(false);
        needMats.SetActive(false);

        Singleton<MenuMng>.Instance.ForEach(cafeMng.curCafe.type, (meta) =>
        {
            MenuInfo info = Singleton<InventoryMng>.Instance.Value.Get(meta.Type);
            
            // Menus the inventory has no entry for still get a card, built from a new MenuInfo
            // with a count of zero.
            if (info == null) info = new MenuInfo(meta, 0);

            MenuUI menu = MenuUI.BuildCnt(info);


            menus.Add(menu);
        });

        var gos = menus.Select(go => go.gameObject);

        Load(gos.ToArray(), basketPath, 20, 0, transform.Find("PagesBasket"));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked) return;
        GameObject clicked = eventData.pointerCurrentRaycast.gameObject;
        // Clicks that hit anything other than a menu card are ignored.
        if (clicked.GetComponent<MenuUI>() == null) return;
        isClicked = true;
        SetSelected(clicked.transform);
        isClicked = false;
    }

    public void SetSelected(Transform parent)
    {
        menu = parent.GetComponent<MenuUI>();

        needSelect.SetActive(false);
        needMats.SetActive(false);

        if(selected == null)
        {
            // One highlight object is made on the first selection and then re-parented to each
            // newly chosen card, so at most one card is marked.
            selected = new GameObject();
            var rect = selected.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.sizeDelta = new Vector2(200, 180);
            rect.localScale = new Vector2(1, 1);
            rect.localPosition = new Vector2(200, -200);
            selected.AddComponent<Image>().sprite = stuff.GetSprite("menuselected");
        }
        else
        {
            selected.transform.SetParent(parent, false);
            selected.transform.localPosition = new Vector2(200, -200);
        }
           
    }

    public void ClickGet()
    {
        bool noMat = false;

        if (menu == null)
        {
            needSelect.SetActive(true);
            return;
        }
            
        // The return inside the lambda only leaves that one callback, so the noMat flag, not the
        // return, is what stops the make below.
        menu.info.ForEach((type) =>
        {
            if (Singleton<InventoryMng>.Instance.Value.CountMat(type) == 0)
            {
                noMat = true;
                return;
            }
        });

        if (noMat)
        {
            needMats.SetActive(true);
            return;
        }


        // Stock is checked first, so a make either takes one of every material or nothing at all.
        Singleton<InventoryMng>.Instance.Value.Add(menu.info.Meta.Type);
        menu.info.ForEach((type) =>
        {
            Singleton<InventoryMng>.Instance.Value.Sub(type, 1);
        });

        // If the card still reads zero, as with a placeholder MenuInfo made in Load, it takes the
        // inventory's entry for this menu so the label shows the stored count.
        if (menu.info.Cnt == 0)
        {
            menu.info = Singleton<InventoryMng>.Instance.Value.Get(menu.info.Meta.Type);
        }

        menu.GetComponentInChildren<Text>(true).text = menu.info.Cnt.ToString();
        
        // Materials just spent may have reached zero; MakeBoard relabels its cards and drops the
        // empty ones.
        makeBoard.ChangeMatCnt();
    }

    public override void Close()
    {
        base.Close();
        gameObject.SetActive(false);
        menus.Clear();
    }

}
