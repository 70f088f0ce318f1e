/*
 * Base class for the UI item components; it stores its own RectTransform when Awake runs.
 */
using UnityEngine;

public class UIItem : MonoBehaviour
{
    public RectTransform rectTrans;

    void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
    }
}
