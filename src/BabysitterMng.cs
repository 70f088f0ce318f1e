using UnityEngine;

public class BabysitterMng : MonoBehaviour
{
	public BabysitterBoard babysitter;
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

	/// <summary>
	/// Starts the babysitting board when the scene loads.
	/// </summary>
	public void Init()
	{
		babysitter.Init();
	}
}
