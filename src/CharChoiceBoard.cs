/*
 * Lets the player pick a friend for one part-time job and start it. Job must be set first; Load
 * then resets the selection, writes the job's requirement note, and builds one face per owned
 * friend. Ineligible faces get an "inactive"-tagged sign so that OnPointerClick ignores them. A
 * click stores the friend's type in character and moves a single shared selection marker onto that
 * face. GoAlone and GoWith both need a selection and one ticket; they record the job's time and
 * friend and close the board, and GoWith also loads the job's scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.SceneManagement;

public class CharChoiceBoard : Board, IPointerClickHandler
{
    /// <summary>
    /// Atlas holding the "already", "nothappy", "notready" and "selected" sprites used for the
    /// overlays.
    /// </summary>
    public SpriteAtlas sign;
    const string prefabPath = "prefab/parttime/PagesCharChoice";
    /// <summary>
    /// Warning objects shown when a start is tried with no friend chosen or no ticket left; a valid
    /// click and Close hide them again.
    /// </summary>
    public GameObject needSelect;
    public GameObject needTicket;
    /// <summary>
    /// Selection marker reused across clicks; it is null until the first click after each Load.
    /// </summary>
    GameObject selected;
    /// <summary>
    /// Type of the chosen friend; null means nothing is chosen, which GoAlone and GoWith reject.
    /// </summary>
    FriendType? character;
    private bool isClicked;

    Parttime job;
    public Parttime Job { set => job = value; }

    /// <summary>
    /// Faces built by Load; Close empties the list so the next Load starts from nothing.
    /// </summary>
    List<FriendUI> chars = new List<FriendUI>();

    public void Load()
    {
        // Resets the selection state so a reopened board starts with nothing chosen.
        isClicked = false;
        selected = null;
        character = null;

        string str;
        // Each job's note names the stat that SetInActive checks for that job; any other value
        // leaves the note empty.
        switch (job)
        {
            case Parttime.Babysitter:
                str = "배려심 20 이상인 친구만\n참여할 수 있어요!";
                break;
            case Parttime.Delivery:
                str = "용기 20 이상인 친구만\n참여할 수 있어요!";
                break;
            case Parttime.Salon:
                str = "호기심 20 이상인 친구만\n참여할 수 있어요!";
                break;
            case Parttime.Sandwich:
                str = "자신감 20 이상인 친구만\n참여할 수 있어요!";
                break;
            default:
                str = "";
                break;
        }
        transform.Find("Note").GetComponentInChildren<Text>().text = str;

        // Builds one face per owned friend and marks it before adding it, so ineligible faces
        // already carry their sign.
        Singleton<MyFrdMng>.Instance.Value.ForEach((type, info) =>
        {
            var face = FriendUI.BuildFace(info);
            SetInActive(face, job);
            chars.Add(face);
        });

        var comps = from go in chars
                    select go.gameObject;

        // Hands the faces' GameObjects to the base Board, together with the page prefab path.
        Load(comps.ToArray(), prefabPath, 1f, 20f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked) return;

        var go = eventData.pointerCurrentRaycast.gameObject;

        // Ignores a hit whose first child carries the "inactive" tag, and then anything without a
        // FriendUI.
        if (go.transform.childCount > 0 && go.transform.GetChild(0).tag == "inactive") return;
        if (go.GetComponent<FriendUI>() == null) return;

        isClicked = true;

        // A valid pick clears both warnings before the selection is recorded.
        needSelect.SetActive(false);
        needTicket.SetActive(false);
        character = go.GetComponent<FriendUI>().info.Type;
        SetSelected(go.transform);

        isClicked = false;
    }

    /// <summary>
    /// Checks run in a fixed order, and only the first match adds a sign. A friend already assigned
    /// to any of the four jobs gets "already"; otherwise happiness under 80 gets "nothappy";
    /// otherwise a job stat under 20 gets "notready". Example: happiness 85 with courage 19 for
    /// Delivery gives "notready", courage 20 adds nothing, and happiness 79 gives "nothappy"
    /// whatever the stats.
    /// </summary>
    void SetInActive(FriendUI parent, Parttime job)
    {
        var info = parent.info;
        if (info == Singleton<ParttimeDataMng>.Instance.Value.BabysitterFrd
            || info == Singleton<ParttimeDataMng>.Instance.Value.SandwichFrd
            || info == Singleton<ParttimeDataMng>.Instance.Value.DeliveryFrd
            || info == Singleton<ParttimeDataMng>.Instance.Value.SalonFrd)
        {
            GameObject go = new GameObject();
            go.tag = "inactive";
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.SetParent(parent.transform, false);
            // The overlay is placed and sized like the selection marker, so both cover the same
            // area of the face.
            rect.localPosition = new Vector2(150, -180);
            rect.sizeDelta = new Vector2(300, 360);
            var image = go.AddComponent<Image>();
            image.sprite = sign.GetSprite("already");
        }
        else if (info.Status.happiness < 80)
        {
            GameObject go = new GameObject();
            go.tag = "inactive";
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.SetParent(parent.transform, false);
            rect.localPosition = new Vector2(150, -180);
            rect.sizeDelta = new Vector2(300, 360);
            var image = go.AddComponent<Image>();
            image.sprite = sign.GetSprite("nothappy");
        }
        else
        {
            // Returning here is the only path that leaves a face selectable; a job value outside
            // the four cases falls through to "notready".
            switch (job)
            {
                case Parttime.Babysitter:
                    if (info.Status.consider >= 20) return;
                    break;
                case Parttime.Delivery:
                    if (info.Status.courage >= 20) return;
                    break;
                case Parttime.Salon:
                    if (info.Status.curiosity >= 20) return;
                    break;
                case Parttime.Sandwich:
                    if (info.Status.confidence >= 20) return;
                    break;
            }
            GameObject go = new GameObject();
            go.tag = "inactive";
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.SetParent(parent.transform, false);
            rect.localPosition = new Vector2(150, -180);
            rect.sizeDelta = new Vector2(300, 360);
            var image = go.AddComponent<Image>();
            image.sprite = sign.GetSprite("notready");
        }
    }
    /// <summary>
    /// Creates the marker on first use; later clicks only reparent it to the new face and reset its
    /// position.
    /// </summary>
    void SetSelected(Transform parent)
    {
        if (selected == null)
        {
            selected = new GameObject();
            RectTransform rect = selected.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.sizeDelta = new Vector2(300, 360);
            rect.localScale = new Vector2(1, 1);
            rect.localPosition = new Vector2(150, -180);
            var image = selected.AddComponent<Image>();
            image.sprite = sign.GetSprite("selected");
        }
        else
        {
            selected.transform.SetParent(parent, false);
            selected.transform.localPosition = new Vector2(150, -180);
        }
    }

    /// <summary>
    /// Starts the job without loading its scene. The ticket is taken before anything is saved, so a
    /// failed ticket check changes no job data.
    /// </summary>
    public void GoAlone()
    {
        if (character == null)
        {
            needSelect.SetActive(true);
            return;
        }
        if (UseTicket())
        {
            SaveParttimeData();
            Close();
            return;
        }
        needTicket.SetActive(true);
    }

    /// <summary>
    /// Same checks as GoAlone, then loads the scene for the job; an unmatched job closes the board
    /// without loading any scene.
    /// </summary>
    public void GoWith()
    {
        if (character == null)
        {
            needSelect.SetActive(true);
            return;
        }
        if (UseTicket())
        {
            SaveParttimeData();
            Close();
            switch (job)
            {
                case Parttime.Babysitter:
                    SceneManager.LoadScene("babysitter_scene");
                    break;
                case Parttime.Sandwich:
                    SceneManager.LoadScene("sandwich_scene");
                    break;
                case Parttime.Delivery:
                    SceneManager.LoadScene("delivery_scene");
                    break;
                case Parttime.Salon:
                    SceneManager.LoadScene("salon_scene");
                    break;
            }
            return;
        }
        needTicket.SetActive(true);
    }

    /// <summary>
    /// Fails only when the count is exactly 0; otherwise spends one ticket and refreshes the
    /// "Ticket" text found under the parent, with no 999 cap.
    /// </summary>
    private bool UseTicket()
    {
        if (Singleton<InventoryMng>.Instance.Value.Ticket == 0)
        {
            return false;
        }
        else
        {
            Singleton<InventoryMng>.Instance.Value.UseTicket(1);
            transform.parent.Find("Ticket").GetComponentInChildren<Text>().text = Singleton<InventoryMng>.Instance.Value.Ticket.ToString();
            return true;
        }
    }

    /// <summary>
    /// Records the start time and then the chosen friend for the current job; that friend is what
    /// SetInActive later marks "already" and what DoneBoard reads back.
    /// </summary>
    public void SaveParttimeData()
    {
        switch (job)
        {
            case Parttime.Babysitter:
                Singleton<ParttimeDataMng>.Instance.Value.ChangeBabysitterTime();
                Singleton<ParttimeDataMng>.Instance.Value.ChangeBabysitterFrd(character);
                break;
            case Parttime.Sandwich:
                Singleton<ParttimeDataMng>.Instance.Value.ChangeSandwichTime();
                Singleton<ParttimeDataMng>.Instance.Value.ChangeSandwichFrd(character);
                break;
            case Parttime.Delivery:
                Singleton<ParttimeDataMng>.Instance.Value.ChangeDeliveryTime();
                Singleton<ParttimeDataMng>.Instance.Value.ChangeDeliveryFrd(character);
                break;
            case Parttime.Salon:
                Singleton<ParttimeDataMng>.Instance.Value.ChangeSalonTime();
                Singleton<ParttimeDataMng>.Instance.Value.ChangeSalonFrd(character);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the warnings and the board and empties chars, but keeps job and selection, which the
    /// next Load resets.
    /// </summary>
    public override void Close()
    {
        base.Close();
        needSelect.SetActive(false);
        needTicket.SetActive(false);
        gameObject.SetActive(false);
        chars.Clear();
    }
}
