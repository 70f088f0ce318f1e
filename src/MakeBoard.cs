/*
 * Runs the barista's making screen: the player taps stocked materials for the current order, then
 * submits. Load rebuilds the material cards from the inventory for the current cafe, pages them
 * through the Board base, loads OrderBoard and tags the cards for barista motions. Each tap spends
 * one material, reports it to OrderBoard.CheckHint, records it in selected and animates a card
 * falling away. Submit has OrderBoard grade the order and pays berries by that grade. ChangeMatCnt
 * relabels the cards and rebuilds the pages when some run out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.U2D;


public class MakeBoard : Board, IPointerClickHandler 
{
    public GameObject submit, submitPush;

    const string prefabPath = "prefab/cafe/PagesMake";
    const string imagePath = "img/background/barista";

    OrderBoard orderBoard;
    Barista barista;
    MyBerry myBerry;
    CafeMng cafeMng;

    List<MaterialUI> materials = new List<MaterialUI>();
    /// <summary>
    /// Material types tapped since the last submit; Submit clears it, and CheckMaterial compares it
    /// with the front order.
    /// </summary>
    List<MaterialType> selected = new List<MaterialType>();
    /// <summary>
    /// Cards still falling; each one's completion callback removes it from this list.
    /// </summary>
    List<Movement> moveMats = new List<Movement>();

    bool isClicked;
    bool isSubmit;

    public void Init()
    {
        barista = transform.parent.Find("BaristaObj").GetComponent<Barista>();
        orderBoard = transform.parent.Find("Order").GetComponent<OrderBoard>();
        myBerry = transform.Find("MyBerry").GetComponent<MyBerry>();

        cafeMng = FindObjectOfType<CafeMng>();
    }

    public void Load()
    {
       
        base.Close();
        materials.Clear();

        gameObject.SetActive(true);

        // Init runs only while barista is unset, so the lookups happen once.
        if (barista == null) Init();

        myBerry.ShowBerry();

        barista.Init();

        isClicked = false;

        isSubmit = false;

        submit.SetActive(true);
        submitPush.SetActive(false);


        Singleton<MaterialMng>.Instance.ForEach(cafeMng.curCafe.type, (meta) =>
        {

            MaterialInfo info = Singleton<InventoryMng>.Instance.Value.Get(meta.Type);

            // Only materials the inventory holds get a card.
            if (info != null)
            {
                MaterialUI go = MaterialUI.BuildSameCnt(info);
              
                materials.Add(go);
                
            }
        });
       
        var gos = materials.Select(go => go.gameObject);
        
        Load(gos.ToArray(), prefabPath, 1f, 125f);

        orderBoard.Load();

        SetPosition();
    }

    
    public override void Close()
    {
        transform.parent.gameObject.SetActive(false);
        base.Close();
        orderBoard.SubClose();
        materials.Clear();
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked) return;

        GameObject go;


        GameObject clicked = eventData.pointerCurrentRaycast.gameObject;

        //포인터가 재료에 올라가 있지 않거나 피버그레이지로 개수가 0으로 출력되면

        if (clicked.GetComponent<MaterialUI>() == null || clicked.GetComponentInChildren<Text>().text == "") 
        {
            return;
        }

        isClicked = true;


        MaterialInfo clickedInfo = clicked.GetComponent<MaterialUI>().info;

        
        orderBoard.CheckHint(clickedInfo.Meta.Type);

        // The count is lowered before a card is chosen to move, so a count now at zero means the
        // last unit was tapped.
        Singleton<InventoryMng>.Instance.Value.Sub(clicked.GetComponent<MaterialUI>().info, 1);
        selected.Add(clicked.GetComponent<MaterialUI>().info.Meta.Type);

        clicked.GetComponentInChildren<Text>().text = clickedInfo.Cnt.ToString();

        bool needLoad = false;
        //개수가 0이면 만들기 재료에 아예 없던걸 복제생성했던 것이므로 지워준다.
        if (clickedInfo.Cnt == 0)
        {
            // The last unit sends the card itself away; otherwise a copy falls and the original
            // stays with its new count. If the card was its page's only child, the pages are
            // rebuilt when the fall ends.
            go = clicked;
            
            if(clicked.transform.parent.childCount == 1)
            {
                needLoad = true;
            }
        }
        else
        {
            go = Instantiate(clicked, clicked.transform.parent);
        }



        go.AddComponent<Movement>();

        // The blank label also makes the moving card fail the click check above, so it cannot be
        // tapped again while it falls.
        go.GetComponentInChildren<Text>().text = "";

        Movement materialMv = go.GetComponent<Movement>();
        Vector2 start = go.transform.localPosition;
        Vector2 end = new Vector2(start.x, -791);
        moveMats.Add(materialMv);

        //재료 움직임
        materialMv.MoveStart(start, end, () =>
        {
            Destroy(go);
            moveMats.Remove(materialMv);
            if (needLoad) Load();
        }, 2);


        // The card's tag, 1 to 4 from SetPosition, picks the barista's motion.
        barista.ChangeMotion(go.tag);

        barista.WaitAndBack();


        isClicked = false;
    }


    public override void Prev()
    {   
        RemovePrevMats();
        base.Prev();
    }

    public override void Next()
    {
        RemovePrevMats();
        base.Next();
    }

    void RemovePrevMats()
    {
        // The completion callbacks remove entries from moveMats, so the loop walks a copy.
        var remove = new List<Movement>(moveMats);

        foreach(var mat in remove)
        {
            mat.DoneNow();
        }

    }

    void SetPosition()
    {
        // Tags cycle 1, 2, 3, 4, 1 and so on; six materials get 1, 2, 3, 4, 1, 2.
        int cnt = 1;
        foreach (var material in materials)
        {
            material.gameObject.tag = cnt.ToString();

            if (cnt == 4) cnt = 1;
            else cnt++;
        }
    }

    public void Submit()
    {
        if (isSubmit) return;

        
        isSubmit = true;
        submit.SetActive(false);
        submitPush.SetActive(true);

        // The pressed button image shows for 0.5 seconds, and further submits are ignored until it
        // ends.
        StartCoroutine(WaitSeconds(0.5f, () =>
        {
            submit.SetActive(true);
            submitPush.SetActive(false);
            isSubmit = false;
        }));


        // With no order queued, the press only animates the button.
        if (Singleton<OrderMng>.Instance.Front() == null) return;

        int price = Singleton<OrderMng>.Instance.Front().menu.Price;

        switch (orderBoard.WhenSubmit())
        {
            case 1:
                // Grade 1 pays 80% of the menu price, truncated to int: a price of 1000 pays 800.
                // Grade 0 pays nothing.
                Singleton<InventoryMng>.Instance.Value.Add((int)(price*0.8f));
                myBerry.ShowDiff((int)(price * 0.8f));
                break;

            case 2:
                Singleton<InventoryMng>.Instance.Value.Add(price);
                myBerry.ShowDiff(price);
                break;
        }
        myBerry.ShowBerry();

        selected.Clear();
    }

    public bool CheckMaterial()
    {
        List<MaterialType> mats = Singleton<OrderMng>.Instance.Front().menu.Materials;

        // True when the counts match and every order material is among the taps: order A, B with
        // taps B, A passes, while taps A, A fail because B is missing.
        return mats.Count == selected.Count && !mats.Except(selected).Any();
    }


    public void ChangeMatCnt()
    {
        List<MaterialUI> removes = new List<MaterialUI>();
        bool hasChange = false;

        foreach (var mat in materials)
        {
            if (mat.info.Cnt == 0)
            {
                removes.Add(mat);
                hasChange = true;
            }

            // Labels are refreshed for every card, including the ones about to be removed.
            mat.GetComponentInChildren<Text>(true).text = mat.info.Cnt.ToString();
        }
        

        if (hasChange)
        {
            foreach (var remove in removes)
            {
                materials.Remove(remove);
            }
           
            base.Close();

            foreach(var mat in materials)
            {
                mat.GetComponent<Image>().enabled = true;
            }

            var gos = materials.Select(go => go.gameObject);

            Load(gos.ToArray(),  prefabPath, 1f, 125f);
        }
        
    }
    
    IEnumerator WaitSeconds(float seconds, System.Action action)
    {
        yield return new WaitForSeconds(seconds);
       
        action();

    }

}
