/*
 * Switches between a place's own view, origin, and the map panel this component sits on, and loads
 * the other scenes. Each switch also sets the InputController's back mode, so the next Escape
 * press toggles the options panel while on the map or returns toward the map from the place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapMng : MonoBehaviour
{
    public GameObject origin;
    public InputController input;

    public void ToMap()
    {
        // Time.timeScale is global and survives scene loads, so each entry point resets it to 1 in
        // case a pause left it at 0.
        Time.timeScale = 1;
        if (origin != null)
        {
            origin.SetActive(false);
        }

        gameObject.SetActive(true);

        if (input != null)
        {
            input.back = BackOption.Option;
        }
    }

    public void ToMapWithout()
    {
        // Unlike ToMap, this leaves origin active and does not touch the time scale.
        gameObject.SetActive(true);
        input.back = BackOption.Option;
    }

    public void ToOrigin()
    {
        Time.timeScale = 1;
        if (origin != null)
        {
            origin.SetActive(true);
        }

        gameObject.SetActive(false);

        if (input != null && origin != null)
        {
            // The mode depends on the origin object's name: Cafe and Find return with MapWithout,
            // Parttime, Tree and Villa with MapWithAction, and any other name with Map.
            switch (origin.name)
            {
                case "Cafe":
                case "Find":
                    input.back = BackOption.MapWithout;
                    break;
                case "Parttime":
                case "Tree":
                case "Villa":
                    input.back = BackOption.MapWithAction;
                    break;
                default:
                    input.back = BackOption.Map;
                    break;
            }
        }
    }

    /// <summary>
    /// 씬 이동 : cafe_scene
    /// </summary>
    public void ToCafe()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("cafe_scene");
    }

	/// <summary>
	/// 씬 이동 : find_scene
	/// </summary>
	public void ToFind()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("find_scene");
    }

	/// <summary>
	/// 씬 이동 : villa_scene
	/// </summary>
	public void ToMy()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("villa_scene");
    }

	/// <summary>
	/// 씬 이동 : parttime_scene
	/// </summary>
	public void ToParttime()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("parttime_scene");
    }

	/// <summary>
	/// 씬 이동 : shop_scene
	/// </summary>
	public void ToShop()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("shop_scene");
    }

    public void ToTree()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("tree_scene");
    }
}
