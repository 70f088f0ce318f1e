/*
 * Runs the second salon stage as a click-driven sequence tracked by process. The steps are an
 * optional band step (0), a first rinse of three water clicks (1), three shampoo clicks (2), a
 * second rinse (3), six towel clicks (4), and then the door (5). Each click handler checks
 * process, so a click at the wrong step calls Fail, which hands off to SalonBoard. Short
 * coroutines animate each click and block repeats through clicked, and delayed callbacks show the
 * next instruction. Init must run once before StartJob.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class Salon2Board : MonoBehaviour
{
    public SpriteAtlas stuffs;
    public SpriteAtlas friendCu;

    //캐릭터
    Image cu;

    //오른쪽 위 주문서
    GameObject order;

    //살롱 넘어가는 문
    SalonBoard salon;

    Image todoImg;

    //오른쪽 위 작업 설명
    GameObject info;

    //샤워기 본체
    GameObject shower;

    //샤워기 물
    GameObject water;

    //머리에 씌워진 밴드
    GameObject band;

    //샤워기 거품
    GameObject bubble;

    //턱받이
    GameObject tower1;

    //턱받이2
    GameObject tower2;

    int process;

    int cntWater;   //물 조사량
    int cntBubble;  //거품발생량
    int cntTower;   //턱받이 조사 횟수

    //클릭중인지
    bool clicked;

    //실패상태
    bool failed;

    public void Init()
    {
        cu = transform.Find("Cu2").GetComponent<Image>();

        order = transform.Find("Order2").gameObject;

        info = transform.Find("Info").gameObject;
        todoImg = info.GetComponentsInChildren<Image>()[1]; //info 내에서 확인되는 image

        salon = transform.parent.Find("Salon").GetComponent<SalonBoard>();

        shower = transform.Find("Shower").gameObject;
        water = transform.Find("Water").gameObject;
        band = transform.Find("Band").gameObject;
        bubble = transform.Find("Bubble").gameObject;
        tower1 = transform.Find("Tower1").gameObject;
        tower2 = transform.Find("Tower2").gameObject;

        // The board starts hidden and only StartJob shows it.
        gameObject.SetActive(false);
        info.SetActive(false);
        water.SetActive(false);
        band.SetActive(false);
        bubble.SetActive(false);
        tower1.SetActive(false);
        tower2.SetActive(false);
    }

    public void StartJob(Friend cuInfo, char job)
    {
        gameObject.SetActive(true);
        // Resets every counter so a repeated job starts at the first rinse; SetOrder may then move
        // process back to 0.
        process = 1;
        cntWater = 0;
        cntBubble = 0;
        cntTower = 0;
        clicked = false;
        failed = false;

        SetCu(cuInfo, job);
        SetOrder();
    }

    public void SetCu(Friend cuInfo, char job)
    {
        // The sprite name joins the friend type's name with the job character, so the friendCu
        // atlas needs an entry for each pair.
        cu.sprite = friendCu.GetSprite(cuInfo.Type.ToString() + job);
    }

    public void SetOrder()
    {
        // With int bounds Range excludes 3, so rand is 0, 1 or 2 and the band step comes up one
        // time in three.
        int rand = UnityEngine.Random.Range(0, 3); //항상 초기값은 0에서 1:1:1비율로 정해짐
        if (rand == 0) //order에 들어가는 텍스트 이미지로 판별
        {
            order.SetActive(true);
            order.GetComponentInChildren<Image>().sprite = stuffs.GetSprite("B");
            process = 0;
            return;
        }

        order.SetActive(false);

        todoImg.sprite = stuffs.GetSprite("0");
        info.SetActive(true);

        SetInfoImage("shower");
    }

    public void ChangeOrder()
    {
        order.SetActive(true);
        order.GetComponentInChildren<Image>().sprite = stuffs.GetSprite("D");
    }

    public void Salon()
    {
        // The door only works once the towel step is done (process 5).
        if (process < 5)
            return;

        // Hides the band and second towel, then hands over to SalonBoard, moving its hit object's
        // y to 713 while keeping x.
        SetInActive();

        gameObject.SetActive(false);
        salon.hit.transform.localPosition = new Vector2(salon.hit.transform.localPosition.x, 713);
        salon.gameObject.SetActive(true);
        salon.ChangeOrder('F');
    }

    public void ClickBand()
    {
        if (process != 0)
        {
            if (!failed)
                Fail();
            return;
        }

        band.SetActive(true);

        process++;

        todoImg.sprite = stuffs.GetSprite("0");
        info.SetActive(true);

        SetInfoImage("shower");

        order.SetActive(false);
        todoImg.sprite = stuffs.GetSprite("0");
    }

    public void CntWater()
    {
        if (process != 1 && process != 3)
        {
            if (!failed)
                Fail();
            return;
        }

        // Clears the bubble that the third shampoo click left on, once the second rinse begins.
        bubble.SetActive(false);

        // Clicks during the 0.15-second water animation are dropped, neither counted nor failed.
        if (clicked)
            return;
        cntWater++;

        // Progress sprite named 3, 6 or 9 for the first, second and third click.
        todoImg.sprite = stuffs.GetSprite((3 * cntWater).ToString());

        if (cntWater == 3)
        {
            process++;

            // After 0.3 seconds the counter resets and the instruction switches to shampoo after
            // the first rinse or to towel after the second. Meanwhile process has already moved
            // on, so extra water clicks fail.
            StartCoroutine(WaitSeconds(0.3f, () =>
            {
                cntWater = 0;

                if (process == 2)
                {
                    todoImg.sprite = stuffs.GetSprite("0");

                    SetInfoImage("shampoo");

                    return;
                }

                if (process == 4)
                {
                    todoImg.sprite = stuffs.GetSprite("0");

                    SetInfoImage("tower");
                }
            }));
        }

        StartCoroutine(WaterActiveRoutine());
    }

    public void CntBubble()
    {
        if (process != 2 || cntBubble == 3)
        {
            if (!failed)
                Fail();
            return;
        }

        if (clicked)
            return;
        cntBubble++;

        todoImg.sprite = stuffs.GetSprite((cntBubble * 3).ToString());

        // On the third click the bubble stays on instead of flashing, until the first water click
        // of the second rinse hides it.
        if (cntBubble == 3)
        {
            process++;
            cntBubble = 0;

            bubble.SetActive(true);

            StartCoroutine(WaitSeconds(0.3f, () =>
            {
                todoImg.sprite = stuffs.GetSprite("0");

                SetInfoImage("shower");
            }));
        }
        else
            StartCoroutine(BubbleActiveRoutine());
    }

    public void ClickTower()
    {
        if (process != 4 || cntTower == 6)
        {
            if (!failed)
                Fail();
            return;
        }

        cntTower++;

        // Integer division maps clicks 1 to 6 onto sprites 2, 3, 5, 6, 8 and 9; click 3 gives (9 +
        // 1) / 2 = 5.
        todoImg.sprite = stuffs.GetSprite(((cntTower * 3 + 1) / 2).ToString());
        //턱받이 이미지 변경
        if (cntTower % 2 == 0)
        {
            // 위에버튼 클릭시 이미지 바꿈
            tower1.SetActive(false);
            tower2.SetActive(true);
        }
        else
        {
            // 아래버튼 클릭시 이미지 바꿈
            tower2.SetActive(false);
            tower1.SetActive(true);
        }

        // The sixth click unlocks the door; 0.3 seconds later the instruction is hidden and the
        // order shows the D sprite.
        if (cntTower == 6)
        {
            process++;

            StartCoroutine(WaitSeconds(0.3f, () =>
            {
                info.SetActive(false);
                ChangeOrder();
            }));
        }
    }

    public void SetInfoImage(string todo)
    {
        RectTransform rect = info.transform.GetChild(1).GetComponent<RectTransform>(); // textPanel; resize를 위해
        Image content = info.transform.GetChild(1).GetComponent<Image>();
        content.sprite = stuffs.GetSprite(todo);
        float width = content.sprite.rect.width;
        float height = content.sprite.rect.height;

        // Fits the sprite into a 190-unit box and keeps its aspect ratio: a 380 by 190 sprite
        // becomes 190 by 95, and a square one becomes 190 by 190.
        if (width > height) // size가 더 큰부분에 맞춰서 resize함
            rect.sizeDelta = new Vector2(190, 190 / width * height);
        else
            rect.sizeDelta = new Vector2(190 / height * width, 190);
    }

    /// <summary>
    /// Unity stops a coroutine when its object is deactivated, so the action is skipped if the
    /// board is hidden first.
    /// </summary>
    IEnumerator WaitSeconds(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    IEnumerator WaterActiveRoutine()
    {
        clicked = true;

        shower.transform.Rotate(0, 0, 30);
        water.SetActive(true);

        yield return new WaitForSeconds(0.15f);
        clicked = false;
        shower.transform.Rotate(0, 0, -30);
        water.SetActive(false);
    }

    IEnumerator BubbleActiveRoutine()
    {
        clicked = true;

        bubble.SetActive(true);

        yield return new WaitForSeconds(0.15f);
        clicked = false;

        bubble.SetActive(false);
    }

    //salon2로 넘어와서 실패할 경우
    public void Fail()
    {
        salon.Fail();
    }

    //살롱 이미지 가리기 위해 타워 그대로 나타내기
    public void SetInActive()
    {
        tower2.SetActive(false);
        band.SetActive(false);
    }
}
