/*
 * A material shop page. Load builds a horizontal strip of the current cafe's materials, sets up
 * the MatBuy dialog and the MyMatsBoard, and starts the discount cycle. SetDis asks TimeMng
 * whether a discount is running and passes the rate and time array to MatBuy. It then reschedules
 * itself one second after the current period ends, so the board keeps switching between discounted
 * and normal prices. Clicking a material moves a check mark onto it and opens the quantity dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.U2D;

public class MatShopBoard : MonoBehaviour, IPointerClickHandler {
    
    public const string prefabPath = "prefab/matshop/pages_shop";

    public SpriteAtlas stuff;

    public CafeMng cafeMng;
    
    private readonly List<MaterialUI> mats = new List<MaterialUI>();
    private MatBuy buy;
    private RectTransform content;
    private readonly float minLength = 595.5f;
    private GameObject check;
    private GameObject discount;

    private float length;
    private bool isClicked;
    
    public void Load() {
        buy = transform.parent.Find("Buy").GetComponent<MatBuy>();
        content = GameObject.Find("Content").GetComponent<RectTransform>();
        // The discount time is set before buy.Init and SetDis, so both read the current period.
        Singleton<TimeMng>.Instance.Value.SetMatDisTime();
        buy.Init(transform.Find("DiscountText").GetComponent<UnityEngine.UI.Text>());
        
        discount = transform.Find("Discount").gameObject;
        
        SetDis(discount);

        length = 0;
        transform.parent.Find("MyMats").GetComponent<MyMatsBoard>().Load();
        isClicked = false;
        
        // Materials are laid out left to right, and the strip widens only once the total width
        // passes minLength.
        Singleton<MaterialMng>.Instance.ForEach(cafeMng.curCafe.type, meta => {
            MaterialUI material = MaterialUI.BuildDiff(meta, new Vector2(length, 0), content);
            mats.Add(material);
            length += material.rectTrans.sizeDelta.x;
            if (length > minLength) {
                content.sizeDelta = new Vector2(length, 597f);
            }
        });
    }

    private void SetDis(GameObject discountBoard)
    {
        float dis;
        
        var time = Singleton<TimeMng>.Instance.Value.GetDisTime();
        if (Singleton<TimeMng>.Instance.Value.IsDis()) {
            discountBoard.SetActive(true);
            
            // time[4] is a percent, so 20 becomes a rate of 0.2.
            dis = time[4] / 100f;

            // The extra second places the rerun just after the discount ends; the time is
            // recomputed and SetDis runs again.
            var next = (float)Singleton<TimeMng>.Instance.Value.DisDoneInterval().TotalSeconds + 1;
            StartCoroutine(WaitSeconds(next, () =>
            {
                Singleton<TimeMng>.Instance.Value.SetMatDisTime();
                SetDis(discountBoard);
            }));
        }
        else {
            discountBoard.SetActive(false);
            dis = 0;

            // While no discount runs, SetDis is called again one second after the next start.
            var next = (float)Singleton<TimeMng>.Instance.Value.DisStartInterval().TotalSeconds + 1;
            StartCoroutine(WaitSeconds(next, () =>
            {
                SetDis(discountBoard);
            }));
        }
        
        buy.Load(dis, time);
    }

    /// <summary>
    /// isClicked blocks re-entry while a click is handled. Clicks on objects without a MaterialUI
    /// or without info are ignored.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) {
        if (isClicked) {
            return;
        }
        
        var go = eventData.pointerCurrentRaycast.gameObject; 
        if (go == null) {
            return;
        }
        if (go.GetComponent<MaterialUI>() == null) {
            return;
        }
        
        if (go.GetComponent<MaterialUI>().info == null) {
            return;
        }
        
        var info = go.GetComponent<MaterialUI>().info;
        if (info == null) {
            return;
        }

        isClicked = true;
        // The check mark is created once, then reparented to each clicked material.
        if (check == null) {
            SetCheck(go);
        }
        else {
            MoveCheck(go);
        }
        buy.BuyOption(info.Meta.Type);
        isClicked = false;
    }
    
    private void SetCheck(GameObject parent) {
        check = new GameObject();
        var checkTf = check.AddComponent<RectTransform>();
        checkTf.SetParent(parent.transform, false);
        // A 64x74 image placed at the parent's local (width/2, -height/2).
        checkTf.sizeDelta = new Vector2(64f, 74f);
        checkTf.transform.localPosition = new Vector2(
            parent.GetComponent<RectTransform>().rect.width / 2,
            -parent.GetComponent<RectTransform>().rect.height / 2);
        check.AddComponent<UnityEngine.UI.Image>().sprite = stuff.GetSprite("check");
    }
    
    private void MoveCheck(GameObject parent) {
        check.transform.SetParent(parent.transform, false);
        check.transform.localPosition = new Vector2(
            parent.GetComponent<RectTransform>().rect.width / 2,
            -parent.GetComponent<RectTransform>().rect.height / 2);
    }
    
    /// <summary>
    /// After Destroy the field compares equal to null in Unity, so the next click creates a new
    /// check.
    /// </summary>
    public void Off() {
        Destroy(check);
    }

    private System.Collections.IEnumerator WaitSeconds(float sec, Action action) {
        yield return new WaitForSeconds(sec);
        action();
    }

    /// <summary>
    /// Destroys the material entries, closes the dialog and the inventory board, and hides the
    /// shop. The discount panel is re-enabled for the next Load.
    /// </summary>
    public void Close() {
        foreach (var material in mats) {
            Destroy(material.gameObject);
        }
        mats.Clear();
        
        buy.Close();
        discount.SetActive(true);
        transform.parent.Find("MyMats").GetComponent<MyMatsBoard>().Close();
        transform.parent.gameObject.SetActive(false);
    }
}
