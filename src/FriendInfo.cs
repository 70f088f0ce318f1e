/*
 * Shows the detail panel for one friend: its portrait, name, six stats, the quests of its current
 * chapter and a button that unlocks the next chapter. Init must run once before any Load, since
 * every other member uses the references it caches. Load then draws the panel from the Friend, and
 * LoadQuest appends one page per quest under the shared quest parent, which NextPage and PrevPage
 * cycle through. ShowStory advances the chapter and hands display to StoryBoard, and Close hides
 * everything and destroys the quest pages.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using System;

public class FriendInfo : MonoBehaviour
{
    public SpriteAtlas quests;

    readonly string questPrefabPath = "prefab/villa/PagesQuest";
    readonly string friendPath = "img/friend/base/";

    private Image friendPos;
    private Text nameObj;
    private Transform storyBtns;
    private StoryBoard storyBoard;
    private Text storyText;
    private GameObject btnStory;

    private Text friendshipText;
    private Text happinessText;
    private Text curiosityText;
    private Text courageText;
    private Text considerText;
    private Text confidenceText;

    private Slider friendshipSlider;
    private Slider happinessSlider;
    private Slider curiositySlider;
    private Slider courageSlider;
    private Slider considerSlider;
    private Slider confidenceSlider;

    private Friend info;
    private Transform questParent;

    private bool isOpen;
    private int questPage;
    private int startPage;

    public void Init()
    {
        // Panel parts are found by child name under this object, while the texts, sliders and
        // quest parent are found scene-wide by object name.
        friendPos = transform.Find("FriendPos").GetComponent<Image>();
        nameObj = transform.Find("Name").GetComponent<Text>();
        storyBtns = transform.Find("StoryBtn");

        storyBoard = transform.parent.Find("Story").GetComponent<StoryBoard>();
        storyBoard.Init();
        storyText = GameObject.Find("StoryText").GetComponent<Text>();
        btnStory = GameObject.Find("BtnStory");

        friendshipText = GameObject.Find("FriendshipText").GetComponent<Text>();
        happinessText = GameObject.Find("HappinessText").GetComponent<Text>();
        curiosityText = GameObject.Find("CuriosityText").GetComponent<Text>();
        courageText = GameObject.Find("CourageText").GetComponent<Text>();
        considerText = GameObject.Find("ConsiderText").GetComponent<Text>();
        confidenceText = GameObject.Find("ConfidenceText").GetComponent<Text>();

        friendshipSlider = GameObject.Find("Friendship").GetComponent<Slider>();
        happinessSlider = GameObject.Find("Happiness").GetComponent<Slider>();
        curiositySlider = GameObject.Find("Curiosity").GetComponent<Slider>();
        courageSlider = GameObject.Find("Courage").GetComponent<Slider>();
        considerSlider = GameObject.Find("Consider").GetComponent<Slider>();
        confidenceSlider = GameObject.Find("Confidence").GetComponent<Slider>();

        questParent = GameObject.Find("PagesQuest").transform;
        // The panel is hidden only after every lookup, because GameObject.Find does not return
        // inactive objects.
        gameObject.SetActive(false);
    }

    public void Load(Friend info)
    {
        isOpen = true;
        questPage = 0;
        gameObject.SetActive(true);

        this.info = info;
        // Every opening adds 0.1 friendship before the stats are drawn, so the shown value already
        // includes this visit.
        info.AddFriendship(0.1f);

        // The portrait path is the base folder plus the friend's type name, so a type named X
        // loads "img/friend/base/X".
        friendPos.sprite = Resources.Load<Sprite>(friendPath + info.Type.ToString());

        storyBoard.Init(info);

        LoadName();
        LoadStatus();
        LoadQuest();
    }

    private void LoadStoryBtn()
    {
        // One chapter button is turned on per reached chapter, in child order; Close turns them
        // all off again.
        for (int i = 0; i < info.Story; i++)
        {
            storyBtns.GetChild(i).gameObject.SetActive(true);
        }
    }

    private void LoadName()
    {
        nameObj.text = info.Name;
    }

    public void LoadStatus()
    {
        // Only friendship is rounded to one decimal, since it grows in 0.1 steps; the other stats
        // are printed as they are.
        friendshipText.text = Math.Round(info.Status.friendship, 1).ToString();
        happinessText.text = info.Status.happiness.ToString();
        curiosityText.text = info.Status.curiosity.ToString();
        courageText.text = info.Status.courage.ToString();
        considerText.text = info.Status.consider.ToString();
        confidenceText.text = info.Status.confidence.ToString();

        // Sliders take a 0 to 1 value, so stats are read on a 0 to 100 scale: 45 becomes 0.45.
        friendshipSlider.value = info.Status.friendship / 100f;
        happinessSlider.value = info.Status.happiness / 100f;
        curiositySlider.value = info.Status.curiosity / 100f;
        courageSlider.value = info.Status.courage / 100f;
        considerSlider.value = info.Status.consider / 100f;
        confidenceSlider.value = info.Status.confidence / 100f;
    }

    private void LoadQuest()
    {
        // New pages are appended after any children already present, because Load can run again
        // without Close. startPage marks the first new page, so paging skips the older ones.
        questPage = questParent.childCount;
        startPage = questPage;

        // 퀘스트 다 지우기
        for (int i = 0; i < questPage; i++)
        {
            questParent.GetChild(i).gameObject.SetActive(false);
        }

        LoadStoryBtn();

        // 현재 퀘스트 그리기
        int story = info.Story;
        // Story 4 reuses the last chapter's title and quests.
        if(story == 4)
        {
            story = 3;
        }
        switch (story)
        {
            case 0:
                storyText.text = "첫 번째 이야기";
                break;
            case 1:
                storyText.text = "두 번째 이야기";
                break;
            case 2:
                storyText.text = "세 번째 이야기";
                break;
            case 3:
                storyText.text = "마지막 이야기";
                break;
        }

        if (story < 4)
        {
            // Each chapter has up to three quest slots, filled from slot 0; the first null slot
            // ends the list.
            for (int i = 0; i < 3; i++)
            {
                Quest curQuest = info.Quest[story, i];
                if (curQuest == null)
                    break;

                GameObject curQuestGo = Instantiate(Resources.Load(questPrefabPath), questParent) as GameObject;
                curQuestGo.GetComponentInChildren<Image>().sprite = quests.GetSprite(curQuest.type.ToString());

                if (curQuest.type == QuestType.Tree)
                {
                    // Tree quests read "talk N times" and the others "go N times"; the second text
                    // shows how many are done.
                    curQuestGo.GetComponentsInChildren<Text>()[0].text = curQuest.times.ToString() + "번 대화하기";
                }
                else
                {
                    curQuestGo.GetComponentsInChildren<Text>()[0].text = curQuest.times.ToString() + "번 가기";
                }
                curQuestGo.GetComponentsInChildren<Text>()[1].text = curQuest.done.ToString() + "번 완료";
                // Each page is created hidden, and then only the first new page, at index
                // startPage, is shown.
                curQuestGo.SetActive(false);
            }
            questParent.GetChild(questPage).gameObject.SetActive(true);
        }

        // 퀘스트 완료상태 확인
        if (story < 4 && info.Quest[story, 0].times <= info.Quest[story, 0].done)
        {
            // The story button appears only when slot 0 is done and slots 1 and 2 are each empty
            // or done; in every other case it is hidden below.
            if (info.Quest[story, 1] == null || info.Quest[story, 1].times <= info.Quest[story, 1].done)
            {
                if (info.Quest[story, 2] == null || info.Quest[story, 2].times <= info.Quest[story, 2].done)
                {
                    btnStory.SetActive(true);
                    return;
                }
            }
        }
        btnStory.SetActive(false);
    }

    public void NextPage()
    {
        questParent.GetChild(questPage).gameObject.SetActive(false);
        // Paging wraps within the new pages: with startPage 2 and pages 2, 3 and 4, moving on from
        // 4 goes back to 2.
        if (questPage == questParent.childCount - 1)
        {
            questPage = startPage;
        }
        else
        {
            questPage++;
        }
        questParent.GetChild(questPage).gameObject.SetActive(true);
    }

    public void PrevPage()
    {
        questParent.GetChild(questPage).gameObject.SetActive(false);
        // Moving back from startPage wraps to the last child.
        if (questPage == startPage)
        {
            questPage = questParent.childCount - 1;
        }
        else
        {
            questPage--;
        }
        questParent.GetChild(questPage).gameObject.SetActive(true);
    }

    public void ShowStory()
    {
        // 완료된 마지막 이야기
        if (info.Story > 4)
        {
            storyBoard.ShowStory(3);
            return;
        }
        // Finishing chapter 3 awards a star. On the first award the star display is reset, StarUp
        // is shown and the friends board is rebuilt; otherwise only the star status is shown.
        if (info.Story == 3)
        {
            // 처음 획득
            if (Singleton<StoreMng>.Instance.Value.Star.AddDone())
            {
                transform.parent.GetComponentInChildren<StarShow>().Init();
                transform.Find("StarUp").gameObject.SetActive(true);
                transform.parent.GetComponentInChildren<MyFriendsBoard>().Load();
            }
            else
            {
                transform.parent.GetComponentInChildren<StarShow>().ShowStatus();
            }
        }
        // 새로운 이야기
        info.StoryUpgrade();
        LoadQuest();
        // Quests are redrawn for the upgraded chapter, and the story shown is index info.Story - 1
        // as read after the upgrade.
        storyBoard.ShowStory(info.Story - 1);
    }

    public void ShowStory(int story)
    {
        storyBoard.ShowStory(story);
    }

    public void Close()
    {
        if (isOpen)
        {
            btnStory.SetActive(true);
            transform.Find("StarUp").gameObject.SetActive(false);
            // StoryBtn 사용하는 컴포넌트 다 끄기
            foreach (Transform go in storyBtns.GetComponentsInChildren<Transform>())
            {
                go.gameObject.SetActive(false);
            }
            storyBtns.gameObject.SetActive(true);
            storyBoard.gameObject.SetActive(false);
            CheckAndActive(gameObject, false);
            isOpen = false;

            // 오픈 된 친구의 질문 삭제 
            for (int i = 0; i < questParent.childCount; i++)
            {
                // Destroying the pages keeps the next opening from paging through this friend's
                // quests.
                Destroy(questParent.GetChild(i).gameObject);
            }
        }
    }

    private void CheckAndActive(GameObject go, bool active)
    {
        if(go != null)
        {
            go.SetActive(active);
        }
    }

    /// <summary>
    /// Marks every quest of the current chapter as done and reloads, so the story button appears.
    /// The reload also adds another 0.1 friendship.
    /// </summary>
    public void StoryUpForTest()
    {
        if (info.Story > 3)
        {
            return;
        }
        for(int i = 0; i < 3; i++)
        {
            Quest curQuest = info.Quest[info.Story, i];
            if (curQuest != null)
                curQuest.done = curQuest.times;
        }
        Load(info);
    }
}
