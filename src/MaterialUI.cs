/*
 * Builds material tiles from two sprite sets chosen through PathBuilder, "same" and "diff". The
 * same tiles are fixed 200x200 squares. The diff tiles take their size from the sprite: full size
 * in BuildDiff and 0.9 of it in BuildDiffCnt. The Cnt variants add a centred black count label as
 * a child named "Count", with a capital C unlike the "count" children in ItemUI and FriendUI, so
 * lookups by name must match.
 */
using UnityEngine;
using UnityEngine.UI;
public class MaterialUI : UIItem
{
    public MaterialInfo info;

    public static MaterialUI BuildSame(MaterialInfo info)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();

        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.pivot = new Vector2(0, 1);

        Image img = go.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(info.Meta.Type, "same"));

        // The sprite is stretched to this fixed square whatever its own shape.
        rectTrans.sizeDelta = new Vector2(200, 200);

        MaterialUI result = go.AddComponent<MaterialUI>();
        result.info = info;
        go.name = info.Meta.Type.ToString();

        return result;
    }

    /// <summary>
    /// The count is centred below the tile, 12 under its bottom edge: (100, -212) for a 200x200
    /// tile, measured from the tile's top-left pivot.
    /// </summary>
    public static MaterialUI BuildSameCnt(MaterialInfo info)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();

        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.pivot = new Vector2(0, 1);

        Image img = go.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(info.Meta.Type, "same"));

        rectTrans.sizeDelta = new Vector2(200, 200);

        GameObject child = new GameObject();
        Text txt = child.AddComponent<Text>();
        RectTransform rect = child.GetComponent<RectTransform>();
        rect.SetParent(go.transform, false);
        rect.anchorMin = new Vector2(1, 0);
        rect.anchorMax = new Vector2(1, 0);
        // The label position is read back from rectTrans, so changing the 200x200 size above moves
        // the label with it.
        rect.localPosition = new Vector2(rectTrans.sizeDelta.x / 2, -rectTrans.sizeDelta.y - 12);

        txt.font = Resources.Load<Font>("font/NanumSquareRoundB");
        txt.text = info.Cnt.ToString();
        txt.fontSize = 40;
        txt.color = new Color(0, 0, 0);
        txt.alignment = TextAnchor.MiddleCenter;

        child.name = "Count";

        MaterialUI result = go.AddComponent<MaterialUI>();
        result.info = info;
        go.name = info.Meta.Type.ToString();

        return result;
    }

    /// <summary>
    /// Unlike the other builders here, this one parents and places the tile itself, and wraps the
    /// meta in a new MaterialInfo with a count of 1.
    /// </summary>
    public static MaterialUI BuildDiff(MaterialMeta meta, Vector2 pos, Transform parent)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans = go.AddComponent<RectTransform>();

        rectTrans.SetParent(parent, false);
        rectTrans.pivot = new Vector2(0, 1);
        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.localScale = new Vector3(1, 1, 0);
        rectTrans.localPosition = pos;

        Image img = go.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(meta.Type, "diff"));

        // The diff sprite must exist; a failed load leaves sprite null and this line throws.
        rectTrans.sizeDelta = new Vector2(img.sprite.rect.width, img.sprite.rect.height);

        MaterialUI result = go.AddComponent<MaterialUI>();
        result.info = new MaterialInfo(meta, 1);
        go.name = meta.Type.ToString();

        return result;
    }

    public static MaterialUI BuildDiffCnt(MaterialInfo info)
    {
        GameObject go = new GameObject();

        RectTransform rectTrans= go.AddComponent<RectTransform>();

        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.pivot = new Vector2(0, 1);

        Image img = go.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(info.Meta.Type, "diff"));

        // 1.8 / 2 is 0.9 of the sprite's pixel size: a 200x220 sprite gives a 180x198 tile.
        rectTrans.sizeDelta = new Vector2(img.sprite.rect.width * 1.8f / 2, img.sprite.rect.height * 1.8f / 2);

        MaterialUI result = go.AddComponent<MaterialUI>();
        result.info = info;

        GameObject child = new GameObject();
        Text txt = child.AddComponent<Text>();
        RectTransform rect = child.GetComponent<RectTransform>();
        rect.SetParent(go.transform, false);
        rect.anchorMin = new Vector2(1, 0);
        rect.anchorMax = new Vector2(1, 0);
        // x centres the label on the tile's width, but y is fixed at -205 from the top edge
        // whatever the height, so on the 198-high tile above, the label's centre sits 7 below the
        // bottom edge.
        rect.localPosition = new Vector2(rectTrans.sizeDelta.x / 2, -205);

        txt.font = Resources.Load<Font>("font/NanumSquareRoundB");
        txt.text = info.Cnt.ToString();
        txt.fontSize = 40;
        txt.color = new Color(0, 0, 0);
        txt.alignment = TextAnchor.MiddleCenter;

        child.name = "Count";
        go.name = info.Meta.Type.ToString();

        return result;
    }
}
