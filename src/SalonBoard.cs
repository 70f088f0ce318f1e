/*
 * Runs the salon minigame in rounds. Each round picks a customer whose type differs from the
 * player's and a random order letter. The player first makes three cut stages of three presses
 * each. Colour buttons then build a colour sum that is matched against the order, or dryer presses
 * finish a dryer order. A matching colour order becomes 'W', which Salon2 hands to Salon2Board. A
 * finished dryer order starts the next round after a second, and five such rounds win. Each
 * mistake costs one of three lives.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SalonBoard : MonoBehaviour
{
    public SpriteAtlas stuffs;
    public SpriteAtlas friend;
    public InputController input;
    /// <summary>
    /// Indexed by colour sum minus one, where red adds 1, blue 2 and yellow 4: sum 1 gives 'R', 3
    /// gives 'P' and 7 gives 'A'. The last letter, 'D', is never a sum and comes only from SetOrder
    /// as a dryer order.
    /// </summary>
    private const string SalonOrderStr = "RBPYOGAD";
    private GameObject gameDone;
    private GameObject pause;
    private Image me;
    private Image cu;
    private GameObject order;
    private Image mirror;
    private GameObject salon2;
    public Image hit;
    public GameObject title;
    public GameObject info;
    public Image todoImg;
    private GameObject wind;
    private GameObject dry1;
    private GameObject dry2;
    private GameObject dry3;
    private Friend cuInfo;
    private Friend meInfo;
    private Coroutine moveMeRoutine;
    /// <summary>
    /// Order letter saved by ChangeOrder and passed to Salon2Board.
    /// </summary>
    private char jobPrev;
    private char job;
    /// <summary>
    /// Cut stages left, 3 at the start of a round; colour and dryer presses count only once it is
    /// 0.
    /// </summary>
    private int cut;
    private int cutCnt;
    private int cntDry;
    /// <summary>
    /// Colour bit sum, from 0 to 7.
    /// </summary>
    private int color;
    /// <summary>
    /// Lives left; Fail decrements it and 0 ends the game.
    /// </summary>
    public int failCnt;
    private int gameCnt;
    /// <summary>
    /// Keeps the third dryer press from calling CheckDone twice in one round.
    /// </summary>
    private bool loadNxt;
    private bool clicked;
    private bool failed;
    public void Init()
    {
        // The shared input toggles: Pause points it at Play, and Play points it back at Pause.
        input.action = () =>
        {
            Pause();
        };

        gameDone = GameObject.Find("GameDone");
        pause = GameObject.Find("Pause");
        title = GameObject.Find("Title");
        info = transform.Find("Info").gameObject;
        todoImg = info.GetComponentsInChildren<Image>()[1];
        hit = transform.parent.Find("Hit").GetComponent<Image>();
        me = transform.Find("Me").GetComponent<Image>();
        cu = transform.Find("Cu").GetComponent<Image>();
        order = transform.Find("Order").gameObject;
        mirror = transform.Find("Mirror").GetComponent<Image>();
        wind = transform.Find("Wind").gameObject;
        dry1 = transform.Find("Dry1").gameObject;
        dry2 = transform.Find("Dry2").gameObject;
        dry3 = transform.Find("Dry3").gameObject;
        salon2 = transform.parent.Find("Salon2").gameObject;

        failCnt = 3;
        gameCnt = 0;

        gameDone.SetActive(false);
        pause.SetActive(false);
        mirror.gameObject.SetActive(false);
        wind.SetActive(false);
        info.SetActive(false);
        SetInActive();
        StartCoroutine(ShowTitle());

        // SetMe runs first because SetCu rerolls customers until their type differs from meInfo's.
        SetMe();
        StartJob();
    }
    public void StartJob()
    {
        cut = 3;
        cutCnt = 0;
        cntDry = 0;
        color = 0;
        loadNxt = false;
        clicked = false;
        failed = false;
        SetInActive();

        SetCu();
        SetOrder();
    }
    private void SetMe()
    {
        meInfo = ParttimeDataMng.Instance.Value.SalonFrd;
        me.sprite = friend.GetSprite("m"+meInfo.Type);
    }
    private void SetCu()
    {
        cuInfo = FriendMng.Instance.RandomPick();
        while (cuInfo.Type == meInfo.Type) {
            cuInfo = FriendMng.Instance.RandomPick();
        }
        
        // The sprite name is the type plus the remaining cut stages, so the picture changes as cut
        // counts down from 3 to 0.
        cu.sprite = friend.GetSprite(cuInfo.Type + cut.ToString());
        cu.transform.GetChild(0).GetComponent<Image>().sprite = friend.GetSprite("l"+cuInfo.Type);
    }
    private void ChangeCu()
    {
        cu.sprite = friend.GetSprite(cuInfo.Type + cut.ToString());
        cu.transform.GetChild(0).GetComponent<Image>().sprite = friend.GetSprite("l"+cuInfo.Type);
        // After the last stage, waits a second and removes the icon at info child index 1. It then
        // shows the dryer icon for a 'D' order or hides the panel otherwise.
        if (cut == 0)
        {
            StartCoroutine(WaitSeconds(1.0f, () =>
            {
                Destroy(info.transform.GetChild(1).gameObject);
                if (job == 'D')
                {
                    SetInfoImage("dryer");
                    todoImg.sprite = stuffs.GetSprite("0");
                }
                else
                {
                    info.SetActive(false);
                }
            }));
        }
    }
    private void SetOrder()
    {
        // Integer Range excludes the max, so any of the eight letters can be drawn, 'D' included.
        int random = UnityEngine.Random.Range(0, SalonOrderStr.Length);
        job = SalonOrderStr[random];
        order.GetComponentInChildren<Image>().sprite = stuffs.GetSprite("S" + job);
        info.SetActive(true);
        todoImg.sprite = stuffs.GetSprite("0");
        SetInfoImage("scissors");
    }
    /// <summary>
    /// 'F' turns the round into a dryer round, restarting MoveMe and showing the dryer icon; 'W'
    /// comes from CheckDone after a colour match.
    /// </summary>
    public void ChangeOrder(char job)
    {
        SetInActive();
        jobPrev = this.job;
        this.job = job;
        if (job == 'F')
        {
            if (moveMeRoutine != null)
            {
                StopCoroutine(moveMeRoutine);
            }
            moveMeRoutine = StartCoroutine(MoveMe());

            info.SetActive(true);
            todoImg.sprite = stuffs.GetSprite("0");
            SetInfoImage("dryer");
        }
        order.GetComponentInChildren<Image>().sprite = stuffs.GetSprite("S" + job);
    }
    private void SetMirror()
    {
        // Customer type plus the letter for the current sum; for example, sum 5 adds 'O'.
        mirror.sprite = friend.GetSprite(cuInfo.Type.ToString() + SalonOrderStr[color - 1]);
        mirror.gameObject.SetActive(true);
        CheckDone();
    }
    /// <summary>
    /// Every dryer press before the cut is done or after the third counts as a mistake. Presses
    /// within 0.2 seconds of the last one are ignored while the wind is showing.
    /// </summary>
    public void CntDryer()
    {
        // Colour orders never accept the dryer.
        if ((job != 'F' && job != 'D') || cut != 0)
        {
            Fail();
            return;
        }

        if (!clicked)
        {
            cntDry++;

            // The third press hides the icon after 0.5 s and, in the switch below, triggers
            // CheckDone once.
            if (cntDry == 3)
            {
                StartCoroutine(WaitSeconds(0.5f, () =>
                {
                    Destroy(this.info.transform.GetChild(1).gameObject);
                    this.info.SetActive(false);
                }));
            }
            else if (cntDry > 3)
            {
                Fail();
                return;
            }

            if (job == 'F')
            {
                // Progress shows '3', '6' and '9' for presses one to three, after ChangeCu or
                // ChangeOrder reset it to '0'.
                this.todoImg.sprite = this.stuffs.GetSprite((cntDry * 3).ToString());
            }
            else if (job == 'D')
            {
                this.todoImg.sprite = this.stuffs.GetSprite((cntDry * 3).ToString());
            }
            switch (cntDry)
            {
                case 1:
                    dry1.SetActive(true);
                    break;
                case 2:
                    dry2.SetActive(true);
                    break;
                case 3:
                    dry3.SetActive(true);
                    if (!loadNxt)
                    {
                        loadNxt = true;
                        CheckDone();
                    }
                    break;
            }
            StartCoroutine(WindActiveRoutine());
        }
    }
    public void CntCut()
    {
        // Cutting after all stages are done counts as a mistake.
        if (cut == 0)
        {
            Fail();
            return;
        }

        cutCnt++;
        // Nine presses in all: with cut 3 it shows '1' to '3', with cut 2 '4' to '6', and with cut
        // 1 '7' to '9'.
        todoImg.sprite = stuffs.GetSprite((9 - (3 *  cut) + cutCnt).ToString());
        if (cutCnt == 3 && cut == 0) {
            return;
        }
        if (cutCnt == 3)
        {
            cutCnt = 0;
            cut--;
            ChangeCu();
        }
    }
    public void ClickRed()
    {
        // Red fits orders whose sum has bit 1 (R=1, P=3, O=5, A=7). A wrong press fails unless
        // failed is already set.
        if (cut != 0 || (job != 'R' && job != 'P' && job != 'O' && job != 'A'))
        {
            if (!failed)
            {
                Fail();
            }
            return;
        }

        // Red is added only if its bit is not yet set, so repeated presses do nothing; for
        // example, blue (2) then red gives 3.
        if (color != 1 && color != 3 && color != 5 && color != 7)
        {
            color += 1;
            SetMirror();
        }
    }
    public void ClickBlue()
    {
        // Blue fits sums with bit 2: B, P, G and A.
        if (cut != 0 || (job != 'B' && job != 'P' && job != 'G' && job != 'A'))
        {
            if (!failed)
            {
                Fail();
            }
            return;
        }

        if (color != 2 && color != 3 && color != 6 && color != 7)
        {
            color += 2;
            SetMirror();
        }
    }
    public void ClickYellow()
    {
        // Yellow fits sums with bit 4: Y, O, G and A.
        if (cut != 0 || (job != 'Y' && job != 'G' && job != 'O' && job != 'A'))
        {
            if (!failed)
            {
                Fail();
            }
            return;
        }

        if (color != 4 && color != 5 && color != 6 && color != 7)
        {
            color += 4;
            SetMirror();
        }
    }
    /// <summary>
    /// Dryer orders always advance to the next round. Colour orders succeed only when the sum maps
    /// to the ordered letter; a mismatch leaves the order open.
    /// </summary>
    private bool CheckDone()
    {
        if ((job == 'D') || (job == 'F'))
        {
            StartCoroutine(StartJobRoutine());
            return true;
        }

        if (SalonOrderStr[color - 1] == job)
        {
            ChangeOrder('W');
            return true;
        }
        return false;
    }
    /// <summary>
    /// Acts only once job is 'W'. Hides this board and stops its coroutines, MoveMe included,
    /// before handing over the customer and jobPrev.
    /// </summary>
    private void Salon2()
    {
        if (job != 'W')
        {
            return;
        }
        
        mirror.gameObject.SetActive(false);
        gameObject.SetActive(false);
        hit.transform.localPosition = new Vector2(hit.transform.localPosition.x, 883f);
        StopAllCoroutines();
        salon2.GetComponent<Salon2Board>().StartJob(this.cuInfo, jobPrev);
    }
    public void Fail()
    {
        // Each mistake swaps the hit sprite to 'hit2', then 'hit1'; the third calls FailGame
        // instead.
        failCnt--;
        if (failCnt == 0)
        {
            FailGame();
            return;
        }
        hit.sprite = stuffs.GetSprite("hit" + failCnt);
    }
    public void Pause()
    {
        pause.SetActive(true);
        input.action = () =>
        {
            Play();
        };
    }
    public void Play()
    {
        pause.SetActive(false);
        input.action = () =>
        {
            Pause();
        };
    }
    private void SuccessGame()
    {
        StartCoroutine(GameSuccess());
    }
    private void FailGame()
    {
        gameObject.SetActive(false);

        int itemCnt = 0;
        // Items by rounds completed: none for 0, one for 1 to 3, two for 4 or 5.
        switch (gameCnt)
        {
            case 0:
                itemCnt = 0;
                break;
            case 1:
            case 2:
            case 3:
                itemCnt = 1;
                break;
            case 4:
            case 5:
                itemCnt = 2;
                break;
        }
        gameDone.GetComponent<GameDone>().Load(Parttime.Salon, false, itemCnt);
    }

    /// <summary>
    /// Adds a centred icon to the info panel, fitted into a 190-unit box with its aspect ratio
    /// kept; for example, a 380x190 sprite becomes 190x95.
    /// </summary>
    private void SetInfoImage(string todo)
    {
        GameObject img = new GameObject();
        RectTransform rt = img.AddComponent<RectTransform>();
        rt.anchorMin = new Vector2(0.5f, 0.5f);
        rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.pivot = new Vector2(0.5f, 0.5f);
        rt.SetParent(info.transform, false);
        rt.localPosition = new Vector2(-99f, 7f);
        var comp = img.AddComponent<Image>();
        comp.sprite = stuffs.GetSprite(todo);
        float width = comp.sprite.rect.width;
        float height = comp.sprite.rect.height;
        if (width > height)
        {
            rt.sizeDelta = new Vector2(190f, 190f / width * height);
        }
        else
        {
            rt.sizeDelta = new Vector2(190f / height * width, 190f);
        }
    }
    private IEnumerator WaitSeconds(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
    /// <summary>
    /// Hides the title after 2.5 s, then starts the player's movement.
    /// </summary>
    private IEnumerator ShowTitle()
    {
        yield return new WaitForSeconds(2.5f);
        title.SetActive(false);
        if (moveMeRoutine != null)
        {
            StopCoroutine(moveMeRoutine);
        }
        moveMeRoutine = StartCoroutine(MoveMe());
    }
    private IEnumerator WindActiveRoutine()
    {
        clicked = true;
        wind.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        clicked = false;
        wind.SetActive(false);
    }
    /// <summary>
    /// Runs one second after a dryer order ends: the fifth completion wins, otherwise a new round
    /// starts.
    /// </summary>
    private IEnumerator StartJobRoutine()
    {
        yield return new WaitForSeconds(1.0f);

        gameCnt++;
        if (gameCnt == 5)
        {
            SuccessGame();
        }
        else
        {
            StartJob();
        }
    }
    /// <summary>
    /// Loops until stopped: starts a Movement between x -207 and 147 at y 140, waits four seconds,
    /// then swaps the ends. Callers stop any previous run first.
    /// </summary>
    private IEnumerator MoveMe()
    {
        Movement move = me.GetComponent<Movement>();
        Vector2 cur = new Vector2(-207, 140);
        Vector2 next = new Vector2(147, cur.y);

        while (true)
        {
            move.MoveStart(cur, next, null, 0.3f);
            yield return new WaitForSeconds(4.0f);
            if (cur == new Vector2(-207, 140)){
                cur = new Vector2(147, 140);
                next = new Vector2(-207, 140);
            }
            else
            {
                cur = new Vector2(-207, 140);
                next = new Vector2(147, 140);
            }
        }
    }
    /// <summary>
    /// A win always awards three items after two seconds.
    /// </summary>
    private IEnumerator GameSuccess()
    {
        yield return new WaitForSeconds(2.0f);
        gameObject.SetActive(false);
        gameDone.GetComponent<GameDone>().Load(Parttime.Salon, true, 3);
    }
    public void SetInActive()
    {
        dry1.SetActive(false);
        dry2.SetActive(false);
        dry3.SetActive(false);
    }
    public void ToParttime()
    {
        // Clears the chosen salon friend before returning to the part-time scene.
        ParttimeDataMng.Instance.Value.ChangeSalonFrd(null);
        SceneManager.LoadScene("parttime_scene");
    }
}
