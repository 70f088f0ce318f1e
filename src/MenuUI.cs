/*
 * Builds menu icons whose sprites PathBuilder picks by menu type. BuildCnt returns a 280x280 tile
 * carrying a MenuUI and a count label, which TreeMenuSelect uses to fill its baskets. Build
 * returns only the Transform of a 150x150 icon that has no MenuUI.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuUI : UIItem
{
    public MenuInfo info;

    public static MenuUI BuildCnt(MenuInfo info)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();

        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.pivot = new Vector2(0, 1);

        Image img = go.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(info.Meta.Type));

        rectTrans.sizeDelta = new Vector2(280, 280);

        MenuUI result = go.AddComponent<MenuUI>();
        result.info = info;

        GameObject child = new GameObject();
        Text txt = child.AddComponent<Text>();
        RectTransform rect = child.GetComponent<RectTransform>();
        rect.SetParent(go.transform, false);
        rect.anchorMin = new Vector2(1, 0);
        rect.anchorMax = new Vector2(1, 0);
        // Measured from the tile's top-left pivot, (14, -250) puts the label's centre near the
        // left edge and 30 above the bottom of the 280 tile.
        rect.localPosition = new Vector2(14, -250);

        txt.font = Resources.Load<Font>("font/NanumSquareRoundB");
        txt.text = info.Cnt.ToString();
        txt.fontSize = 48;
        txt.color = new Color(0, 0, 0);
        txt.alignment = TextAnchor.MiddleCenter;

        child.name = "Count";
        go.name = info.Meta.Type.ToString();

        return result;
    }

    public static Transform Build(MenuType type)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();

        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        // With no MenuUI on it, this icon is ignored by TreeMenuSelect's click handler, which only
        // reacts to objects that carry one.
        rectTrans.pivot = new Vector2(0.5f, 0.5f);

        Image img = go.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(type));

        rectTrans.sizeDelta = new Vector2(150, 150);

        go.name = type.ToString();

        return go.transform;
    }
}
