/*
 * Creates facility tiles in two ways, both taking their sprite from PathBuilder with the facility
 * type and the cafe string. Build makes a bare Image sized to its sprite. BuildShop clones a shop
 * prefab, fills in its picture and price text, and returns the FacilityUI that is already on the
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacilityUI : UIItem
{
    public FacilityInfo info;

    public static FacilityUI Build(FacilityInfo info, string cafe)
    {
        GameObject go = new GameObject();

        RectTransform rect = go.AddComponent<RectTransform>();

        rect.anchorMin = new Vector2(0, 1);
        rect.anchorMax = new Vector2(0, 1);
        rect.pivot = new Vector2(0, 1);

        Image img = go.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(info.type, cafe));

        // The tile takes the sprite's pixel size, so the sprite must load; a missing one leaves
        // img.sprite null and this line throws.
        rect.sizeDelta = new Vector2(img.sprite.rect.width, img.sprite.rect.height);

        FacilityUI result = go.AddComponent<FacilityUI>();
        result.info = info;
        go.name = info.type.ToString();

        return result;
    }

	/// <summary>
	/// The prefab must have a child named Img, a Text somewhere below it and a FacilityUI on its
	/// root, or the lookups below fail.
	/// </summary>
	public static FacilityUI BuildShop(FacilityInfo info, string cafe, Vector2 pos,Transform parent,string prefabPath)
	{
        RectTransform rect = GameObject.Instantiate(
            Resources.Load<RectTransform>(prefabPath));

        rect.SetParent(parent, false);
        rect.localPosition = pos;

        rect.name = info.type.ToString();

        rect.Find("Img").GetComponent<Image>().sprite = Resources.Load<Sprite>(
            PathBuilder.BuildPath(info.type, cafe));

        rect.GetComponentInChildren<Text>().text = info.price.ToString() + "베리";

        FacilityUI result = rect.gameObject.GetComponent<FacilityUI>();
        result.info = info;
        result.rectTrans = rect;

        return result;
    }
}
