/*
 * Toggles this object between its own position and a fixed chair spot, remembering the position it
 * left so the next call puts it back; whether it is seated is judged by x alone, and inactive
 * objects are left alone.
 */
using UnityEngine;

public class Seat : MonoBehaviour
{
    Vector2 chair = new Vector2(-221, -960);
    Vector2 pos;
    public void Move()
    {
        if (gameObject.activeSelf) // 활성화 되어있을 때
        {
            if (transform.localPosition.x == chair.x) // 앉혀져있을 때
            {
                transform.localPosition = pos;
            }
            else // 앉혀져 있지 않을 때
            {
                pos = transform.localPosition;
                transform.localPosition = chair;
            }
        }
    }
}
