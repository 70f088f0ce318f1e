/*
 * Turns the Escape key into a back action whose kind is held in back, which MapMng sets as the
 * player moves between a place and the map. A press does nothing while the tutorial flag is set,
 * but it still starts the 0.3-second block on further presses.
 */
using UnityEngine;
using System.Collections;

public class InputController : MonoBehaviour
{
    public GameObject option;
    public MapMng mapMng;
    public System.Action action;
    public BackOption back;
    private bool isBack;
    private bool isClick;

    void Update()
    {
        // isClick stays set until the coroutine clears it, so a held or repeated key fires at most
        // once every 0.3 seconds; the wait runs on scaled time.
        if (isClick)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isClick = true;

            if (!Singleton<SettingMng>.Instance.Value.IsTutorial)
            {
                BackOpen();
            }

            StartCoroutine(WaitSeconds(0.3f, () => { isClick = false; }));
        }
    }

    private void BackOpen()
    {
        switch (back)
        {
            case BackOption.Map:
                OpenMap();
                break;
            case BackOption.MapWithout:
                OpenMapWithout();
                break;
            case BackOption.Option:
                OpenOption();
                break;
            case BackOption.MapWithAction:
                OpenMapWithAction();
                break;
            case BackOption.OnlyAction:
                OpenAction();
                break;
        }
    }

    private void OpenAction()
    {
        action();
    }

    private void OpenMapWithAction()
    {
        // The action runs first and then the map opens.
        action();
        mapMng.ToMap();
    }

    private void OpenMapWithout()
    {
        mapMng.ToMapWithout();
    }

    private void OpenMap()
    {
        mapMng.ToMap();
    }

    private void OpenOption()
    {
        // isBack tracks whether the option panel is open, so each press toggles it; Keep resets it
        // when a button closes the panel.
        if (isBack)
        {
            isBack = false;
            option.SetActive(false);
        }
        else
        {
            isBack = true;
            option.SetActive(true);
        }
    }

    public void Keep()
    {
        option.SetActive(false);
        isBack = false;
    }

    public void Exit()
    {
        Application.Quit();
    }

    IEnumerator WaitSeconds(float sec, System.Action action)
    {
        yield return new WaitForSeconds(sec);
        action();
    }
}
