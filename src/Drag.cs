/*
 * Lets an item be dragged; on release it either hands the drop to Giving or snaps back to where it
 * started.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private Vector2 lastPos;
	private Vector2 initPos;
	private bool clickStart;
    // Start is called before the first frame update
    void Start()
    {
		clickStart = false;
    }

    // Update is called once per frame
    void Update()
    {
		if(clickStart)
		{
			// The item follows the pointer only while the pointer is strictly inside the screen,
			// so it stays at the last inside position.
			if(lastPos.x > 0 && lastPos.x < Screen.width &&
			   lastPos.y > 0 && lastPos.y < Screen.height)
			{
				transform.position = new Vector2(lastPos.x, lastPos.y);
			}
		}
    }

	public void OnBeginDrag(PointerEventData eventData)
	{
		if(!clickStart)
		{
			clickStart = true;
			initPos = transform.position;
		}
	}

	public void OnDrag(PointerEventData data)
	{
		lastPos = data.position;
	}

	public void OnEndDrag(PointerEventData data)
	{
		if(clickStart)
		{
			clickStart = false;

			// While overlapping a collider, Giving takes over: it handles the give and moves the
			// item back to initPos.
			if(GetComponent<Giving>().isTrigger)
			{
				GetComponent<Giving>().done = true;
				GetComponent<Giving>().initPos = initPos;
			}
			else
			{
				transform.position = initPos;
			}
		}
	}
}
