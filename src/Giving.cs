/*
 * Turns a drop from Drag into a BabysitterBoard give.
 */
using UnityEngine;

public class Giving : MonoBehaviour
{
    public bool isTrigger;
	public bool done;
	public Vector2 initPos;

    void OnTriggerStay2D(Collider2D collision)
    {
        isTrigger = true;
		if(done)
		{
			done = false;
			if(collision.tag == "col")
			{
				transform.parent.parent.GetComponent<BabysitterBoard>()
					.Give(collision.name[0] - 48, name[0] - 48);	
			}
			transform.position = initPos;
			
			isTrigger = false;
		}
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        isTrigger = false;
    }
}
