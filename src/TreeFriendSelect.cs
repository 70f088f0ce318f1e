/*
 * Lets the player pick two friends for the tree screen. Load builds a FriendUI face for each owned
 * friend and overlays a tagged marker on those busy in a part-time job or without a story. It then
 * hands the faces to the base Board's Load. Clicks go through OnPointerClick to SetSelected, which
 * keeps the latest two picks in f1 and f2 with a select marker on each. Contact passes them to
 * TreeBoard.SetFriend once both are set, and otherwise shows the needSelect prompt.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

public class TreeFriendSelect : Board, IPointerClickHandler
{
    public const string prefabPath = "prefab/tree/PagesFriend";

    public SpriteAtlas stuffs;

    private GameObject needSelect;

    private List<FriendUI> friends = new List<FriendUI>();
    private GameObject selected1;
    private GameObject selected2;

    private Friend f1;
    private Friend f2;

    private TreeBoard treeBoard;

    /// <summary>
    /// Guards OnPointerClick against re-entry while a selection is being applied.
    /// </summary>
    private bool isClicked = false;

    public void Load()
    {
        isClicked = false;

        selected1 = null;
        selected2 = null;

        f1 = null;
        f2 = null;

        // The prompt is hidden on each load and shown when Contact runs without two picks.
        needSelect = transform.Find("NeedSelect").gameObject;

        needSelect.SetActive(false);

        treeBoard = transform.parent.GetComponent<TreeBoard>();

        // 캐릭터 정보 넣기
        Singleton<MyFrdMng>.Instance.Value.ForEach((type, info) =>
        {
            // Each face is overlaid if needed before the list goes to the base Load.
            var face = FriendUI.BuildFace(info);
            friends.Add(face);

            SetInActive(face);
        });

        var children = friends.Select(go => go.gameObject);

        Load(children.ToArray(), prefabPath, 0f, 0f, GameObject.Find("PagesFriend").transform);
    }

    // 선택 버튼
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked)
        {
            return;
        }

        var clickGO = eventData.pointerCurrentRaycast.gameObject;

        // Faces whose first child carries the inactive tag from SetInActive cannot be picked.
        if (clickGO.transform.childCount > 0 && clickGO.transform.GetChild(0).tag == "inactive")
        {
            return;
        }

        // Objects with more than one child are ignored; each marker added by SetSelected or
        // SetInActive raises a face's child count.
        if (clickGO.transform.childCount > 0 && clickGO.transform.childCount > 1)
        {
            return;
        }

        if (clickGO.GetComponent<FriendUI>() == null)
        {
            return;
        }

        isClicked = true;

        needSelect.SetActive(false);

        SetSelected(clickGO.transform, clickGO.GetComponent<FriendUI>().info);

        isClicked = false;
    }

    /// <summary>
    /// Works as a two-slot queue. Example: picking A, then B, then C leaves f1 = B and f2 = C, with
    /// the first marker on B's face and the second on C's.
    /// </summary>
    public void SetSelected(Transform parent, Friend info)
    {
        if (selected1 == null)
        {
            f1 = info;

            selected1 = new GameObject();
            var rectTransform = selected1.AddComponent<RectTransform>();
            rectTransform.SetParent(parent, false);
            // Both markers use the same size and offset inside a face; the offset is reapplied
            // when markers move.
            rectTransform.sizeDelta = new Vector2(150, 160);
            rectTransform.localScale = new Vector2(1, 1);
            rectTransform.localPosition = new Vector2(150, -280);

            var img = selected1.AddComponent<Image>();
            img.sprite = stuffs.GetSprite("select");
        }
        else if (selected2 == null)
        {
            f2 = info;

            selected2 = new GameObject();
            var rectTransform = selected2.AddComponent<RectTransform>();
            rectTransform.SetParent(parent, false);
            rectTransform.sizeDelta = new Vector2(150, 160);
            rectTransform.localScale = new Vector2(1, 1);
            rectTransform.localPosition = new Vector2(150, -280);

            var img = selected2.AddComponent<Image>();
            img.sprite = stuffs.GetSprite("select");
        }
        else
        {
            // 원래 있던 게 info 인 경우
            f1 = Singleton<MyFrdMng>.Instance.Value.Get(f2.Type);

            f2 = info;

            // The first marker moves to the face the second one was on, and the second moves to
            // the new face, so each marker stays on the friend held in its slot.
            selected1.transform.SetParent(selected2.transform.parent, false);
            selected2.transform.SetParent(parent, false);

            selected1.transform.localPosition = new Vector2(150, -280);
            selected2.transform.localPosition = new Vector2(150, -280);
        }
    }

    private void SetInActive(FriendUI parent)
    {
        var info = parent.info;

        // Friends assigned to any of the four part-time jobs get the already sprite; otherwise a
        // friend with Story 0 gets the story sprite. Both overlays are named work and tagged
        // inactive.
        if (info == Singleton<ParttimeDataMng>.Instance.Value.BabysitterFrd || info == Singleton<ParttimeDataMng>.Instance.Value.SandwichFrd ||
            info == Singleton<ParttimeDataMng>.Instance.Value.DeliveryFrd || info == Singleton<ParttimeDataMng>.Instance.Value.SalonFrd)
        {
            var go = new GameObject() { name = "work", tag = "inactive" };
            var rectTransform = go.AddComponent<RectTransform>();
            rectTransform.SetParent(parent.transform, false);
            rectTransform.localPosition = new Vector2(150, -180);
            rectTransform.sizeDelta = new Vector2(300, 360);
            var img = go.AddComponent<Image>();
            img.sprite = stuffs.GetSprite("already");
        }
        else if (info.Story == 0)
        {
            var go = new GameObject() { name = "work", tag = "inactive" };
            var rectTransform = go.AddComponent<RectTransform>();
            rectTransform.SetParent(parent.transform, false);
            rectTransform.localPosition = new Vector2(150, -180);
            rectTransform.sizeDelta = new Vector2(300, 360);
            var img = go.AddComponent<Image>();
            img.sprite = stuffs.GetSprite("story");
        }
    }

    public void Contact()
    {
        // Both slots must be filled. The prompt stays up until the next pick hides it.
        if (f1 == null || f2 == null)
        {
            needSelect.SetActive(true);
        }
        else
        {
            // Close runs the base Close, empties the faces list for the next Load, and re-enables
            // the prompt, which Load hides again.
            Close();

            gameObject.SetActive(false);

            treeBoard.SetFriend(f1, f2);
        }
    }

    public override void Close()
    {
        base.Close();

        friends.Clear();

        needSelect.SetActive(true);
    }
}
