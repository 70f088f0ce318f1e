/*
 * Drags an object sideways. Drag events record the pointer's screen position, and Update copies
 * its x into the transform while keeping y.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragRl: MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector2 lastPos;
    private bool clickStart;

    void Start()
    {
        clickStart = false;
    }
    void Update()
    {
        // Moves only during a drag, and only while pointer x is strictly between 0 and
        // Screen.width.
        if (clickStart && lastPos.x > 0 && lastPos.x < Screen.width)
        {
            transform.position = new Vector2(lastPos.x, transform.position.y);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(!clickStart) clickStart = true;
    }
    public void OnDrag(PointerEventData data)
    {
        lastPos = data.position;
    }
    public void OnEndDrag(PointerEventData data)
    {
        if(clickStart) clickStart = false;
    }
}
