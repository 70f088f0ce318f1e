/*
 * Runs a timed babysitting minigame in which three babies each own two request bubbles and the
 * player drags items onto babies to fill what those bubbles ask for. Init binds the pause input,
 * caches the scene children and calls StartGame, which resets the per-level state, slides the
 * level banner in and out and then starts BubbleOn. BubbleOn keeps drawing free bubble slots from
 * the bubbleChoice pool and gives each one a BubbleWait timer. Give ends a bubble through GoodGive
 * or adds a strike through BadGive, and a timeout also adds a strike. Enough good gives move on to
 * the next level, or win after level 4, while three strikes on every baby lose; either way
 * GameDone is loaded with the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

public class BabysitterBoard : MonoBehaviour
{
	public InputController input;
	public SpriteAtlas stuffs;
	private Transform[] baby;
	private Transform[] stuff;
	private Transform[] bubble;
	private GameObject levelG;
	private GameObject info;
	private GameObject gameDone;
	private GameObject pause;
	private GameObject success;

	/// <summary>
	/// Stays -1 for levels 0 and 1, so a roll from 0 to 5 never matches it and the one-per-baby
	/// limit is off; from level 2 on it is item 4.
	/// </summary>
	private int limitItem = -1;
	/// <summary>
	/// Requested item for each of the six bubbles, or -1 when the bubble is empty. Baby b owns
	/// bubbles 2b and 2b+1.
	/// </summary>
	private int[] bubbleStuff;
	private Coroutine[] bubbleWait;
	private Coroutine bubbleOn;
	/// <summary>
	/// Strike count for each baby; at outCnt (3) the baby is out and takes no more gives or
	/// strikes.
	/// </summary>
	private int[] babyOut;
	/// <summary>
	/// Pool of free bubble indices, kept as digit characters so that one character is one index.
	/// </summary>
	private string bubbleChoice;
	/// <summary>
	/// Marks, per baby, that a limited item has already been requested in this level.
	/// </summary>
	private bool[] limits;
	private int clearCnt;
	private readonly int outCnt = 3;
	/// <summary>
	/// InitValue adds one before each level, so level 0 needs 15 good gives, level 1 needs 16, and
	/// so on up to 19 at level 4.
	/// </summary>
	private int clear = 14;
	private readonly int maxlevel = 4;
	private bool isPause;
	private string pausedBubbles;
	private bool isNew;

	private int level;

	public void Init()
	{
		input.action = () =>
		{
			Pause();
		};

		baby = new Transform[3];
		stuff = new Transform[6];
		bubble = new Transform[6];
		levelG = transform.Find("Level").gameObject;
		info = transform.Find("Info").gameObject;
		gameDone = GameObject.Find("GameDone");
		pause = transform.Find("Pause").gameObject;
		success = transform.Find("Success").gameObject;
		clear = 14;
		level = 0;
		isPause = false;
		isNew = false;
		gameDone.SetActive(false);
		pause.SetActive(false);
		success.SetActive(false);

		int cnt = 0;
		// GetComponentsInChildren also returns the "Baby" transform itself, so it is skipped, and
		// the remaining children fill slots 0 to 2 in hierarchy order.
		foreach(Transform child in transform.Find("Baby").GetComponentsInChildren<Transform>())
		{
			if(!child.name.Equals("Baby"))
			{
				baby[cnt++] = child;
			}
		}
		cnt = 0;
		int stuffCnt = 0;
		// Each bubble is followed by its "Stuff" child, so bubble[i] and stuff[i] are filled at
		// the same pace and line up.
		foreach(Transform child in transform.Find("Bubble").GetComponentsInChildren<Transform>())
		{
			if(!child.name.Equals("Bubble") && !child.name.Equals("Stuff"))
			{
				bubble[cnt] = child;
				bubble[cnt++].gameObject.SetActive(false);
			}
			else if(child.name.Equals("Stuff"))
			{
				stuff[stuffCnt++] = child;
			}
		}

		StartGame();
	}

	private void InitValue()
	{
		bubbleStuff = new int[6] { -1, -1, -1, -1, -1, -1 };
		bubbleWait = new Coroutine[6];
		babyOut = new int[3];
		limits = new bool[3];
		pausedBubbles = "";
		isNew = true;
		// Nothing here sets limitItem back to -1, so it stays at 4 once a level above 1 has been
		// reached.
		if(level > 1)
		{
			limitItem = 4;
		}
		++clear;
		clearCnt = 0;
		// Every slot starts free; GoodGive and BadGive append indices again as bubbles end.
		bubbleChoice = "012345";
		for(int i = 0; i < 3; ++i)
		{
			baby[i].GetComponent<Image>().sprite = stuffs.GetSprite(i + "-0");
		}
		if(level == 2)
		{
			info.GetComponent<Image>().sprite = stuffs.GetSprite("info2");
		}
		else
		{
			info.GetComponent<Image>().sprite = stuffs.GetSprite("info");
		}
		info.SetActive(true);
		levelG.GetComponent<Image>().sprite = stuffs.GetSprite("level" + level);
		// Parks the banner off screen to the left so that StartGame can slide it to the centre.
		levelG.transform.localPosition = new Vector2(-1500, levelG.transform.localPosition.y);
	}

	public void StartGame()
	{
		InitValue();
		levelG.GetComponent<Movement>().MoveStart(levelG.transform.localPosition, new Vector2(0, levelG.transform.localPosition.y),
			() =>
			{
				StartCoroutine(BabysitterStart());
			}, 2f);
	}

	IEnumerator BabysitterStart()
	{
		yield return new WaitForSeconds(1.5f);
		levelG.GetComponent<Movement>().MoveStart(levelG.transform.localPosition, new Vector2(1500, levelG.transform.localPosition.y),
			() =>
			{
				info.SetActive(false);
				bubbleOn = StartCoroutine(BubbleOn());
			}, 2f);	
	}

	IEnumerator BubbleOn()
	{
		isNew = false;
		while(!isPause)
		{
			// The spawn gap shrinks by 0.15 s per level, from 1.2 s at level 0 down to 0.6 s at
			// level 4. The loop ends on the next pass after isPause is set.
			yield return new WaitForSeconds(1.2f - (0.15f * level));
			if(bubbleChoice.Length == 0)
			{
				continue;
			}
			int bubbleIdx = Random.Range(0, bubbleChoice.Length);
			// Subtracting 48, the code of '0', turns the digit character back into a bubble index,
			// for example '3' to 3.
			int choice = bubbleChoice[bubbleIdx] - 48;
			
			// The three branches each remove the picked character, so the slot stays out of the
			// pool until its bubble ends.
			if(bubbleIdx == 0)
			{
				bubbleChoice = bubbleChoice.Substring(1);
			}
			else if(bubbleIdx == bubbleChoice.Length - 1)
			{
				bubbleChoice = bubbleChoice.Substring(0, bubbleChoice.Length - 1);
			}
			else
			{
				bubbleChoice = bubbleChoice.Substring(0, bubbleIdx) +
					bubbleChoice.Substring(bubbleIdx + 1, bubbleChoice.Length - 1 - bubbleIdx);
			}
			int stuff = Random.Range(0, 6);
			if(limits[choice / 2] && stuff == limitItem)
			{
				// A second limited request for the same baby is stored as 6 while its sprite still
				// shows the item, so giving that item never matches this bubble.
				bubbleStuff[choice] = 6;
			}
			else if(stuff == limitItem)
			{
				limits[choice / 2] = true;
				bubbleStuff[choice] = stuff;
			}
			else
			{
				bubbleStuff[choice] = stuff;
			}
			bubble[choice].gameObject.SetActive(true);
			bubble[choice].Find("Stuff").GetComponent<Image>().sprite = stuffs.GetSprite("bstuff" + stuff);
			bubbleWait[choice] = StartCoroutine(BubbleWait(choice));
		}
	}

	IEnumerator BubbleWait(int bubbleIdx)
	{
		// Lifetime falls by 0.2 s per level, from 5.5 s at level 0 to 4.7 s at level 4.
		yield return new WaitForSeconds(5.5f - (0.2f * level));
		int idx = bubbleIdx/2;
		bubble[bubbleIdx].gameObject.SetActive(false);	
		bubbleWait[bubbleIdx] = null;
		bubbleStuff[bubbleIdx] = -1;
		// A baby that is already out gets no strike, and its slot is not returned because BadGive
		// already stripped that baby's slots from the pool.
		if(babyOut[idx] != outCnt)
		{
			BadGive(idx, bubbleIdx);
		}
	}

	public void Give(int babyIdx, int stuff)
	{
		if(babyOut[babyIdx] == outCnt)
		{
			return;
		}
		int idx = babyIdx*2;
		// The baby's first bubble is checked before the second, and the ++idx in the next test
		// moves idx to 2b+1.
		if(bubbleStuff[idx] == stuff)
		{
			// A null wait means the bubble is paused or its level is over, so the give is ignored.
			if(bubbleWait[idx] != null)
				GoodGive(idx, stuff);
		}
		else if(bubbleStuff[++idx] == stuff)
		{
			if(bubbleWait[idx] != null)
				GoodGive(idx, stuff);
		}
		else
		{
			// A wrong give frees no bubble, so -1 puts nothing back into the pool.
			BadGive(babyIdx, -1);
		}
	}

	public void GoodGive(int bubbleIdx, int stuff)
	{
		StopCoroutine(bubbleWait[bubbleIdx]);
		bubbleWait[bubbleIdx] = null;
		bubble[bubbleIdx].gameObject.SetActive(false);	
		bubbleStuff[bubbleIdx] = -1;
		// Appending the int adds its digit, which puts the slot back into the pool.
		bubbleChoice += bubbleIdx;
		clearCnt++;
		// Compared with ==, so only the give that reaches clear ends the level; gives after that
		// are ignored because DestroyBubble nulls every timer.
		if(clearCnt == clear)
		{
			if(level == maxlevel)
			{
				SuccessGame();
			}
			else
			{
				SuccessLevel();
			}
		}
	}

	public void BadGive(int babyIdx, int bubbleIdx)
	{
		++babyOut[babyIdx];
		baby[babyIdx].GetComponent<Image>().sprite = stuffs.GetSprite(babyIdx + "-" + babyOut[babyIdx]);
		// At three strikes the baby's slots are removed from the pool and both of its bubbles are
		// hidden. Its running timers are left alone; when they fire, BubbleWait sees the baby is
		// out and adds nothing.
		if(babyOut[babyIdx] == outCnt)
		{
			string remaining = "";
			foreach(char choice in bubbleChoice)
			{
				int idx = (choice - 48)/2;
				if(idx != babyIdx)
				{
					remaining += choice;
				}
			}
			bubbleChoice = remaining;
			// The game is lost only when every baby is out.
			if(babyOut[0] == outCnt && babyOut[1] == outCnt && babyOut[2] == outCnt)
			{
				
				FailGame();	
			}
			bubble[babyIdx*2].gameObject.SetActive(false);
			bubble[babyIdx*2+1].gameObject.SetActive(false);
		}
		else if(bubbleIdx >= 0)
		{
			// A timed-out bubble returns its slot here only when the baby is still in play.
			bubbleChoice += bubbleIdx;
		}
	}

	public void SuccessLevel()
	{
		if(bubbleOn != null)
		{
			StopCoroutine(bubbleOn);
		}
		level++;		
		DestroyBubble();
		StartCoroutine(GameInterval());
	}

	public void SuccessGame()
	{
		if(bubbleOn != null)
		{
			StopCoroutine(bubbleOn);
		}
		DestroyBubble();
		StartCoroutine(GameSuccess());
	}

	public void FailGame()
	{
		gameObject.SetActive(false);
		int itemCnt = 0;
		// The reward count grows with the level reached: 0 at level 0, 1 at level 1 and 2 from
		// level 2 on.
		switch(level)
		{
			case 0: itemCnt = 0; break;
			case 1: itemCnt = 1; break;
			case 2: case 3: case 4: itemCnt = 2; break;
		}
		gameDone.GetComponent<GameDone>().Load(Parttime.Babysitter, false, itemCnt);
	}

	public void DestroyBubble()
	{
		for(int i = 0; i < 6; ++i)
		{
			bubble[i].gameObject.SetActive(false);	
			if(bubbleWait[i] != null)
			{
				StopCoroutine(bubbleWait[i]);
				bubbleWait[i] = null;
			}
		}
	}

	public void Pause()
	{
		isPause = true;
		pause.SetActive(true);

		if(bubbleOn != null)
		{
			StopCoroutine(bubbleOn);
		}
		for(int i = 0; i < 6; ++i)
		{
			if(bubbleWait[i] != null)
			{
				// Records each running timer as a digit so that Play can restart it. A restarted
				// timer runs its full lifetime again.
				pausedBubbles += i;
				StopCoroutine(bubbleWait[i]);
				bubbleWait[i] = null;
			}
		}

		input.action = () =>
		{
			Play();
		};	
	}

	public void Play()
	{
		isPause = false;
		pause.SetActive(false);
		// While isNew is set, the intro is still running and BabysitterStart will start spawning
		// itself; while success shows, the level is over and the next one starts it.
		if(!isNew && !success.activeSelf)
		{
			bubbleOn = StartCoroutine(BubbleOn());
		}
		// Each character is turned back into its bubble index the same way as in BubbleOn.
		foreach(char thisChar in pausedBubbles)
		{
			bubbleWait[thisChar - 48] = StartCoroutine(BubbleWait(thisChar - 48));
		}
		pausedBubbles = "";
		input.action = () =>
		{
			Pause();
		};
	}

	IEnumerator GameInterval()
	{
		success.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		success.SetActive(false);
		// Runs again after the pause screen, which also catches any timer started while the banner
		// was shown.
		DestroyBubble();
		StartGame();	
	}

	IEnumerator GameSuccess()
	{
		success.SetActive(true);
		yield return new WaitForSeconds(3f);
		gameObject.SetActive(false);
		gameDone.GetComponent<GameDone>().Load(Parttime.Babysitter, true, 3);
	}

	public void ToParttime()
	{
		// Clears the babysitter friend before going back to the part-time scene.
		Singleton<ParttimeDataMng>.Instance.Value.ChangeBabysitterFrd(null);
		SceneManager.LoadScene("parttime_scene");
	}
}
