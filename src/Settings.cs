/*
 * Handles sound buttons and code entry. SoundOn and SoundOff save the choice through SettingMng,
 * then start or stop the MusicController on the object tagged "music". EnterCode looks the typed
 * text up in a fixed table, where each code calls BuyMng.Refund with its own number. It then shows
 * exactly one of notExist, fail or success, and on success also shows the time and an auth string
 * built from the code.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public InputField input;
    public GameObject success;
    public GameObject fail;
    public GameObject notExist;

    public void SoundOff()
    {
        Singleton<SettingMng>.Instance.Value.ChangePlayMusic(false);
        // Expects an object tagged "music" with a MusicController in the loaded scene.
        var music = GameObject.FindGameObjectWithTag("music").GetComponent<MusicController>();
        music.StopMusic();
    }

    public void SoundOn()
    {
        Singleton<SettingMng>.Instance.Value.ChangePlayMusic(true);
        var music = GameObject.FindGameObjectWithTag("music").GetComponent<MusicController>();
        music.PlayMusic();
    }

    public void EnterCode()
    {
        var code = input.text;
        // isCode separates an unknown code from a known one whose Refund returned false, so each
        // case gets its own message.
        bool result = false;
        bool isCode = true;
        // The string switch matches exactly and case-sensitively, and the input is not trimmed
        // first.
        switch (code)
        {
            case "QBZFQN4SZUC4JRZ":
                result = Singleton<BuyMng>.Instance.Refund(0);
                break;
            case "DXDN4XBNVE878T5":
                result = Singleton<BuyMng>.Instance.Refund(1);
                break;
            case "5RLSKR7CU32EE6K":
                result = Singleton<BuyMng>.Instance.Refund(2);
                break;
            case "Z8JVEARDH2A6ZC8":
                result = Singleton<BuyMng>.Instance.Refund(3);
                break;
            case "E8DGKTHUMCPNYXT":
                result = Singleton<BuyMng>.Instance.Refund(4);
                break;
            case "T95GKF6SM8R5L3C":
                result = Singleton<BuyMng>.Instance.Refund(5);
                break;
            case "DQJX4KJPL8WRJQK":
                result = Singleton<BuyMng>.Instance.Refund(6);
                break;
            case "ADD5DFZA5TF45S9":
                result = Singleton<BuyMng>.Instance.Refund(7);
                break;
            case "FGGYY2LPQJA7RGQ":
                result = Singleton<BuyMng>.Instance.Refund(8);
                break;
            case "HJFYALABHZEM8FJ":
                result = Singleton<BuyMng>.Instance.Refund(9);
                break;
            case "GDFL45YRM7493ST":
                result = Singleton<BuyMng>.Instance.Refund(10);
                break;
            case "2B5W76U4KGPQBL7":
                result = Singleton<BuyMng>.Instance.Refund(11);
                break;
            case "WU26UCWBMSNXAZA":
                result = Singleton<BuyMng>.Instance.Refund(12);
                break;
            case "2P8KL6U2MEJ4MLY":
                result = Singleton<BuyMng>.Instance.Refund(13);
                break;
            case "UWBUYCMSKLG9NXE":
                result = Singleton<BuyMng>.Instance.Refund(14);
                break;
            case "LN9M4B4PP34RRB9":
                result = Singleton<BuyMng>.Instance.Refund(15);
                break;
            case "DUAL7FMKRN3TPLQ":
                result = Singleton<BuyMng>.Instance.Refund(16);
                break;
            case "DT5ZWHBDZUXEUTC":
                result = Singleton<BuyMng>.Instance.Refund(17);
                break;
            case "RSRY4EHS72GG9XM":
                result = Singleton<BuyMng>.Instance.Refund(18);
                break;
            case "5ZHMELLLTP9586T":
                result = Singleton<BuyMng>.Instance.Refund(19);
                break;
            case "6JBWGU58X4KDY93":
                result = Singleton<BuyMng>.Instance.Refund(20);
                break;
            case "KG7BLNRUU8DR9WG":
                result = Singleton<BuyMng>.Instance.Refund(21);
                break;
            case "SYLG7VHAJFBJDXV":
                result = Singleton<BuyMng>.Instance.Refund(22);
                break;
            case "NUE6U4PDPXJA586":
                result = Singleton<BuyMng>.Instance.Refund(23);
                break;
            case "LFXTB5EH7EMD4TE":
                result = Singleton<BuyMng>.Instance.Refund(24);
                break;
            case "82FDJJ9TFVTC9KF":
                result = Singleton<BuyMng>.Instance.Refund(25);
                break;
            case "H5M2TMJHSJGCAXA":
                result = Singleton<BuyMng>.Instance.Refund(26);
                break;
            case "FSWABAFRE4FBAHP":
                result = Singleton<BuyMng>.Instance.Refund(27);
                break;
            case "US3BEKSL9JUN9KJ":
                result = Singleton<BuyMng>.Instance.Refund(28);
                break;
            case "TXDSH32UMBFU8LR":
                result = Singleton<BuyMng>.Instance.Refund(29);
                break;
            case "Q327W2QLX9HQRR8":
                result = Singleton<BuyMng>.Instance.Refund(100);
                break;
            case "WMJE5UT2ZYS7C5H":
                result = Singleton<BuyMng>.Instance.Refund(10000);
                break;
            case "4EQNH67BYZKM355":
                result = Singleton<BuyMng>.Instance.Refund(20000);
                break;
            default:
                isCode = false;
                break;
        }

        // Unknown codes are reported before the Refund result is checked, since result is still
        // false for them.
        if (!isCode)
        {
            notExist.SetActive(true);
            return;
        }

        if (!result)
        {
            fail.SetActive(true);
            return;
        }

        // Each character's code plus 3 is appended as a decimal number, so 'A' (65) gives "68".
        // The current second and the minute plus 17 follow with no separators; at 12:05:09 that
        // adds "9" and then "22".
        string authCode = "";
        for (int i = 0; i < code.Length; i++)
        {
            authCode += (code[i] + 3).ToString();
        }
        authCode += System.DateTime.Now.Second;
        authCode += (System.DateTime.Now.Minute + 17);
        success.SetActive(true);
        // The success panel's first child shows the current local time, then the auth string on
        // the next line.
        success.transform.GetChild(0).GetComponent<Text>().text = System.DateTime.Now.ToString() + "\n" + authCode;
    }
}
