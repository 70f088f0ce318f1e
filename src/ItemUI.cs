/*
 * Builds inventory item icons from an ItemInfo, with the sprite chosen by PathBuilder from the
 * item's Option and Type. Build gives a plain icon. BuildCount makes a square of the given size
 * and adds the item count as a child text named "count".
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemUI : UIItem
{
    public ItemInfo info;
    public static ItemUI Build(ItemInfo info)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();

        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.pivot = new Vector2(0, 1);

        // No sizeDelta is set in Build, so the icon keeps the RectTransform's default size until a
        // caller resizes it.
        Image img = go.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(info.Meta.Option, info.Meta.Type));

        ItemUI result = go.AddComponent<ItemUI>();
        result.info = info;
        go.name = info.Meta.Type.ToString();

        return result;
    }

    public static ItemUI BuildCount(ItemInfo info, float size, Vector2 textPos)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();

        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.pivot = new Vector2(0, 1);
        rectTrans.sizeDelta = new Vector2(size, size);

        Image img = go.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(info.Meta.Option, info.Meta.Type));

        ItemUI result = go.AddComponent<ItemUI>();
        result.info = info;

        GameObject child = new GameObject();
        Text txt = child.AddComponent<Text>();
        RectTransform rect = child.GetComponent<RectTransform>();
        rect.SetParent(go.transform, false);
        rect.anchorMin = new Vector2(1, 0);
        rect.anchorMax = new Vector2(1, 0);
        rect.sizeDelta = new Vector2(79.4f, 44.5f);
        // textPos is measured from the icon's top-left pivot, not from the bottom-right anchor;
        // for a 200 icon, (200, -200) puts the label's centre on the icon's bottom-right corner.
        rect.localPosition = textPos;

        txt.font = Resources.Load<Font>("font/NanumSquareRoundB");
        txt.text = info.Cnt.ToString();
        txt.fontSize = 40;
        txt.color = new Color(0, 0, 0);
        // Right alignment keeps the last digit against the right edge of the 79.4-wide box as
        // counts get longer.
        txt.alignment = TextAnchor.MiddleRight;

        child.name = "count";
        go.name = info.Meta.Type.ToString();

        return result;
    }
}
