/*
 * Sets a fullscreen 9:16 portrait resolution, keeping the current width and deriving the height
 * from it.
 */
using UnityEngine;

public class ScreenMng : Singleton<ScreenMng>
{
    private const int RATIO_W = 9;
    private const int RATIO_H = 16;

    public void Init()
    {
        // 세로 - 9:16
        Screen.SetResolution(Screen.width, Screen.width * RATIO_H / RATIO_W, true);
    }
}
