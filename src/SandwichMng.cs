/*
 * Initialises the sandwich board when the scene starts.
 */
using UnityEngine;

public class SandwichMng : MonoBehaviour
{
    public SandwichBoard sandwich;

    void Start()
    {
        Init();
    }
    public void Init()
    {
        sandwich.Init();
    }
}
