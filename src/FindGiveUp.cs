/*
 * Records a give-up with TimeMng, draws a new search cost, and swaps this panel for the GiveUp
 * panel.
 */
using UnityEngine;

public class FindGiveUp : MonoBehaviour
{
    public void GiveUp()
    {
        Singleton<TimeMng>.Instance.Value.GiveUpFindGame();
        transform.parent.GetComponent<FindConChk>().PickCost();
        transform.parent.Find("GiveUp").gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
