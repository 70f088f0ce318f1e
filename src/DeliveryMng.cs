/*
 * On Start, hands control to the board's Init, which begins level 0.
 */
using UnityEngine;

public class DeliveryMng : MonoBehaviour
{
    public DeliveryBoard delivery;

    void Start()
    {
        Init();
    }


    public void Init()
    {
        delivery.Init();
    }
}
