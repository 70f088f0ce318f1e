/*
 * Makes friend portraits as UI Images whose sprites come from PathBuilder with a friend type and a
 * folder. The first BuildFace makes an unparented, top-left pivoted 300x360 card from "face/".
 * BuildDarkFace uses "darkface/" for a bare type with no Friend object and adds a count label. The
 * second BuildFace makes a parented, centred, tagged 400x480 card.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendUI : UIItem
{
    public Friend info;
    public FriendType charType;

    public static FriendUI BuildFace(Friend info)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();
        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.sizeDelta = new Vector2(300, 360);
        rectTrans.pivot = new Vector2(0, 1);

        UnityEngine.UI.Image img = go.AddComponent<UnityEngine.UI.Image>();
        img.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(info.Type, "face/"));

        FriendUI result = go.AddComponent<FriendUI>();
        result.info = info;
        result.charType = info.Type;
        go.name = info.Type.ToString();

        return result;
    }

    /// <summary>
    /// Callers reading info must expect null from this builder; the type is kept only in charType.
    /// </summary>
    public static FriendUI BuildDarkFace(FriendType type,int itemCnt)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();
        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.sizeDelta = new Vector2(300, 360);
        rectTrans.pivot = new Vector2(0, 1);

        go.AddComponent<UnityEngine.UI.Image>().sprite
            = Resources.Load<Sprite>(PathBuilder.BuildPath(type, "darkface/"));

        FriendUI result = go.AddComponent<FriendUI>();
        result.info = null;
        result.charType = type;

        // The label is anchored to the card's bottom-right, but localPosition is measured from the
        // card's top-left pivot: (150, -330) centres the 300-wide box across the 300x360 card, 30
        // above its bottom edge.
        GameObject child = new GameObject();
        Text txt = child.AddComponent<Text>();
        RectTransform rect = child.GetComponent<RectTransform>();
        rect.SetParent(go.transform, false);
        rect.anchorMin = new Vector2(1, 0);
        rect.anchorMax = new Vector2(1, 0);
        rect.localPosition = new Vector2(150, -330);
        rect.sizeDelta = new Vector2(300, 100);

        txt.font = Resources.Load<Font>("font/NanumSquareRoundB");
        // For example, itemCnt 4 shows "4 / 10"; the 10 is fixed text and itemCnt is not clamped.
        txt.text = itemCnt + " / 10";
        txt.fontSize = 40;
        txt.color = new Color(246 / 255f, 237 / 255f, 233 / 255f);
        txt.alignment = TextAnchor.MiddleCenter;

        child.name = "count";
        go.name = type.ToString();

        return result;
    }

    public static FriendUI BuildFace(Friend info,Vector2 pos,Transform parent)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();
        rectTrans.SetParent(parent, false);
        rectTrans.pivot = new Vector2(0.5f, 0.5f);
        rectTrans.sizeDelta = new Vector2(400, 480);
        // This sets the world position, unlike the localPosition used by the other builders, so
        // pos must be given in world coordinates.
        rectTrans.position = pos;
        // Unity throws here if the char tag is not defined in the project's tag list.
        go.tag = "char";

        UnityEngine.UI.Image img = go.AddComponent<UnityEngine.UI.Image>();
        img.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(info.Type, "face/"));

        FriendUI result = go.AddComponent<FriendUI>();
        result.info = info;
        go.name = info.Type.ToString();

        return result;
    }
}
