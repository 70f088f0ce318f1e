/*
 * Runs a four-step tutorial from this object's first four children. Each click moves to the next
 * step, but only once 0.7 seconds have passed since the step appeared. After the fourth step the
 * tutorial hides itself and records completion in settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class VillaTutorial : MonoBehaviour, IPointerClickHandler
{
    private GameObject map;
    private GameObject cafe;
    private List<Transform> tutos = new List<Transform>();
    private int process;
    private bool canNext;

    public void StartTutorial()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            tutos.Add(transform.GetChild(i));
        }
        process = 0;
        Tutorial();
    }

    private void Tutorial()
    {
        // After step 3 the tutorial ends, so at least four children are needed.
        if(process == 4)
        {
            gameObject.SetActive(false);
            Singleton<SettingMng>.Instance.Value.TutorialDone();
            return;
        }
        // Clicks are ignored until the delay ends, so a quick double click cannot skip a step.
        canNext = false;
        if(process != 0)
        {
            tutos[process - 1].gameObject.SetActive(false);
        }
        tutos[process].gameObject.SetActive(true);
        StartCoroutine(WaitSeconds(.7f, () =>
        {
            canNext = true;
        }));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (canNext && process < 4)
        {
            process++;
            Tutorial();
        }
    }

    IEnumerator WaitSeconds(float sec, System.Action action)
    {
        yield return new WaitForSeconds(sec);
        action();
    }
}
