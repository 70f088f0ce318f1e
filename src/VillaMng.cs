/*
 * Sets up the villa scene in Awake. It loads the friends board, runs both Inits, starts the
 * tutorial when the setting asks for it, binds the input action to Close and resets both star
 * displays. Close shuts the friend and item panels and resets the second star display.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class VillaMng : MonoBehaviour
{
    public InputController input;

    public MyFriendsBoard myFriendsBoard;
    public FriendInfo friendInfo;
    public MyItemBoard myItemBoard;

    public VillaTutorial tutorial;

    public StarShow starShow1;
    public StarShow starShow2;

    void Awake()
    {
        myFriendsBoard.Load();
        friendInfo.Init();
        // MyItemBoard.Init must run before anything loads a friend, since MyItemBoard.Close uses
        // the Option panel it caches.
        myItemBoard.Init();
        if (Singleton<SettingMng>.Instance.Value.IsTutorial)
        {
            tutorial.StartTutorial();
        }
        input.action = new Action(() =>
        {
            Close();
        });
        starShow1.Init();
        starShow2.Init();
    }

    public void Close()
    {
        myFriendsBoard.CharClose();
        starShow2.Init();
    }
}
