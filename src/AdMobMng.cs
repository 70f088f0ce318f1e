using UnityEngine;

public class AdMobMng : MonoBehaviour
{
    public Parttime option;
}
