/*
 * Persisted settings for the tutorial flag, the font size index and the music toggle; each setter
 * saves through SettingMng at once. After construction the tutorial flag can only be cleared,
 * never set again.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SettingInfo : VersionSave
{
    private bool isTutorial;
    private int fontSizeIdx;
    private bool playMusic;

    public SettingInfo(bool isTutorial, int fontSizeIdx, bool playMusic)
    {
        this.isTutorial = isTutorial;
        this.fontSizeIdx = fontSizeIdx;
        this.playMusic = playMusic;
    }

    public bool IsTutorial { get { return isTutorial; } }
    public int FontSizeIdx { get { return fontSizeIdx; } }
    public bool PlayMusic { get { return playMusic; } }

    public void TutorialDone()
    {
        isTutorial = false;
        SettingMng.Instance.Save();
    }

    public void ChangeFontSize(int idx)
    {
        this.fontSizeIdx = idx;
        SettingMng.Instance.Save();
    }

    public void ChangePlayMusic(bool play)
    {
        this.playMusic = play;
        SettingMng.Instance.Save();
    }
}
