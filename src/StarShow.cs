/*
 * Shows the star level image and an info panel with the friend count against the star's limit and
 * its status text; ShowInfo toggles the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarShow : MonoBehaviour
{
    private readonly string path = "img/star/";
    Transform info;

    public void Init()
    {
        // The sprite path is img/star/ plus the level number, so level 2 loads "img/star/2".
        GetComponent<Image>().sprite = Resources.Load<Sprite>(path + Singleton<StoreMng>.Instance.Value.Star.Level.ToString());
        ShowStatus();
    }
    
    /// <summary>
    /// Runs only when there is exactly one child; otherwise info stays unset, and ShowInfo needs it
    /// set.
    /// </summary>
    public void ShowStatus()
    {
        if (transform.childCount != 1) return;
        info = transform.Find("Info");
        info.GetChild(0).GetComponent<Text>().text = Singleton<MyFrdMng>.Instance.Value.Count().ToString() + "/" + Singleton<StoreMng>.Instance.Value.Star.Limit.ToString();
        info.GetChild(1).GetComponent<Text>().text = Singleton<StoreMng>.Instance.Value.Star.StatusText();
    }

    public void ShowInfo()
    {
        if (info.gameObject.activeSelf)
        {
            info.gameObject.SetActive(false);
        }
        else
        {
            info.gameObject.SetActive(true);
        }
    }
}
