/*
 * Starts the salon scene by initialising the first salon board, then the second, at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SalonMng : MonoBehaviour
{
    public SalonBoard salon;
    public Salon2Board salon2;

    void Start()
    {
        Init();
    }
    public void Init()
    {
        salon.Init();
        salon2.Init();
    }
}
