/*
 * Builds the grid of friends in the order the star store lists them. Owned friends get a full
 * face, and unowned ones get a dark face with the player's item count for that type. Clicking a
 * face opens the owned friend in FriendInfo and MyItemBoard, and CharClose shuts both.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class MyFriendsBoard : Board, IPointerClickHandler
{
    List<FriendUI> friends = new List<FriendUI>();
    public const string prefabPath = "prefab/villa/PagesMyFriends";

    public GameObject friendInfo;
    public GameObject itemBoard;

    bool isClicked;

    public void Load()
    {
        isClicked = false;
        // The list is emptied and the board closed before rebuilding, because FriendInfo.ShowStory
        // calls this again when a star is first earned.
        friends.Clear();
        Close();
        Singleton<StoreMng>.Instance.Value.Star.ForEach(type =>
        {
            Friend friend = Singleton<MyFrdMng>.Instance.Value.Get(type);

            // 친구가 소유하고 있으면
            if (friend != null)
            {
                friends.Add(FriendUI.BuildFace(friend));
            }
            // 소유하지 않은경우
            else
            {
                friends.Add(FriendUI.BuildDarkFace(
                    type,
                    Singleton<InventoryMng>.Instance.Value.CountItem(type)
                ));
            }
        });
        IEnumerable<GameObject> faces = from go in friends
                                        select go.gameObject;
        Load(faces.ToArray(), prefabPath, 52f, 118f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // isClicked is set and cleared within one call, so it only guards against re-entry while
        // that call runs.
        if (isClicked)
            return;

        GameObject ui = eventData.pointerCurrentRaycast.gameObject;

        // Only a raycast hit on the object that carries FriendUI opens anything.
        if (ui.GetComponent<FriendUI>() == null)
            return;

        isClicked = true;

        Friend friend = ui.GetComponent<FriendUI>().info;

        // A face without a Friend opens nothing.
        if (friend != null)
        {
            friendInfo.GetComponent<FriendInfo>().Load(friend);
            itemBoard.GetComponent<MyItemBoard>().Load(friend);
        }

        isClicked = false;
    }

    public void CharClose()
    {
        friendInfo.GetComponent<FriendInfo>().Close();
        itemBoard.GetComponent<MyItemBoard>().Close();
    }
}
