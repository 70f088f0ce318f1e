/*
 * Steps through a tutorial whose slides are this object's children, in order, switching between
 * the map and cafe views.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CafeTutorial : MonoBehaviour, IPointerClickHandler {
	List<Transform> tutos = new List<Transform>();
	GameObject map;
	GameObject cafe;
	int process;
	/// <summary>
	/// Set 0.7 s after each step is shown, so quick taps cannot skip a slide.
	/// </summary>
	bool canNext;

	public void StartTutorial()
	{
		map = transform.parent.Find("Map").gameObject;
		cafe = transform.parent.Find("Cafe").gameObject;
		for(int i = 0; i < transform.childCount; ++i)
		{
			tutos.Add(transform.GetChild(i));
		}
		process = 0;
		Init();
	}

	private void Init()
	{
		map.SetActive(true);
		cafe.SetActive(false);
		Tutorial();
	}

	private void Tutorial()
	{
		canNext = false;
		// Hides the previous slide before showing the one at process.
		if(process != 0) tutos[process - 1].gameObject.SetActive(false);
		tutos[process].gameObject.SetActive(true);
		StartCoroutine(WaitSeconds(0.7f, () => canNext = true));
	} 

	public void ToCafe()
	{
		map.SetActive(false);
		cafe.SetActive(true);
		cafe.transform.Find("Room").Find("Cafe0").gameObject.SetActive(true);
		++process;

		Tutorial();
	}

	public void ToMap()
	{
		map.SetActive(true);
		cafe.SetActive(false);
		++process;
		
		Tutorial();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// A tap does nothing at step 3, which moves on only through ToCafe or ToMap, and tapping
		// stops once step 6 is reached.
		if(canNext && process != 3 && process < 6)
		{
			++process;
			Tutorial();
		}
	}

	private IEnumerator WaitSeconds(float sec, System.Action action)
	{
		yield return new WaitForSeconds(sec);
		action();
	}
}
