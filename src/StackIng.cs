/*
 * Trigger on a stacking piece or the base. While tagged 'stack', it catches a moving piece, passes
 * the tag to it and reports the piece's name to SandwichBoard.
 */
using UnityEngine;

public class StackIng : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D collision)
    {

        if (tag == "stack" && collision.GetComponent<Movement>() != null)
        {
            collision.GetComponent<Movement>().MoveDone();

            collision.transform.SetParent(transform.parent, false);
            collision.tag = "stack";

            // Rests the piece's collider bottom on top of this collider.
            float pos = transform.localPosition.y
                + GetComponent<BoxCollider2D>().offset.y + GetComponent<BoxCollider2D>().size.y / 2 - collision.offset.y
                + collision.GetComponent<BoxCollider2D>().size.y / 2;

            collision.transform.localPosition = new Vector2(0, pos);
            tag = "Untagged";
            collision.transform.parent.parent.GetComponent<SandwichBoard>().StackIng(collision.name);
        }
    }
}
