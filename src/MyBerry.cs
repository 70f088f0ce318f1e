/*
 * Drives a display with two children: child 0 shows the inventory's berry total, and child 1 shows
 * a signed change that clears itself after one second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MyBerry : MonoBehaviour
{
    public void ShowBerry()
    {
        int berry = Singleton<InventoryMng>.Instance.Value.Berry;
		
		// Only the display is capped, so 123456 shows as 99999 and the stored value stays the
		// same.
		if(berry > 99999)
		{
			berry = 99999;
		}

        Text value = transform.GetChild(0).GetComponentInChildren<Text>();
        value.text = berry.ToString();
    }

    public void ShowDiff(int berry)
    {
        string str;

        // Positive changes get a plus sign, so 50 shows as +50; negative numbers already carry a
        // minus, and 0 shows as 0.
        if (berry > 0)
        {
            str = "+" + berry;
        }
        else
        {
            str = berry + "";
        }

        Text value = transform.GetChild(1).GetComponentInChildren<Text>();
        value.text = str;

        StartCoroutine(WaitSeconds(1f, () => {
            Text diff = transform.GetChild(1).GetComponentInChildren<Text>();
            diff.text = "";
        }));
    }
	
	public void ShowNull()
	{
        Text diff = transform.GetChild(1).GetComponentInChildren<Text>();
        diff.text = "";
	}

    IEnumerator WaitSeconds(float seconds, System.Action action)
    {
        yield return new WaitForSeconds(seconds);

        action();
    }
}
