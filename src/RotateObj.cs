/*
 * Tilts the object 15 degrees about z, direction picked by its quaternion z sign.
 */
using UnityEngine;

public class RotateObj : MonoBehaviour
{
    public void Rotate()
    {
        if(transform.rotation.z < 0f)
        {
            transform.Rotate(0, 0, 15f);
        }
        else
        {
            transform.Rotate(0, 0, -15f);
        }
    }
}
