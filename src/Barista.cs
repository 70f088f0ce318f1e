/*
 * Shows the barista as a sprite from the atlas, named by the employee type with an optional motion
 * suffix. Init takes the type from the saved last barista, or A when none is stored. ChangeMotion
 * swaps to a motion sprite, and WaitAndBack restores the plain sprite after waitInterval seconds
 * and then runs the given callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class Barista : MonoBehaviour
{
    public SpriteAtlas stuff;
    public float waitInterval;

    private Image img;
    private EmployeeType type;
    private bool isWaiting;
    private void Awake()
    {
        // Overrides any value set in the inspector, so every restore waits half a second.
        waitInterval = .5f;
        img = GetComponent<Image>();
    }
    public void Init()
    {
        EmployeeInfo info = EmployeeDataMng.Instance.Value.LastBarista;
        type = info == null ? EmployeeType.A : info.type;
        img.sprite = stuff.GetSprite(type.ToString());
    }
    public void ChangeMotion(string motion)
    {
        GetComponent<Image>().sprite = stuff.GetSprite(type.ToString() + motion);
    }
    public void ChangeBarista(EmployeeType type)
    {
        this.type = type;
        img.sprite = stuff.GetSprite(type.ToString());
    }
    public void WaitAndBack(System.Action action = null)
    {
        // A new call cancels the pending restore, so the earlier callback never runs and only the
        // latest one fires.
        if (isWaiting)
            StopAllCoroutines();
        isWaiting = true;
        StartCoroutine(WaitInterval(action));
    }
    IEnumerator WaitInterval(System.Action action)
    {
        yield return new WaitForSeconds(waitInterval);
        img.sprite = stuff.GetSprite(type.ToString());
        action?.Invoke();
        isWaiting = false;
    }
}
