/*
 * Reads a friend's story asset into four chapters of up to two pages each and shows one page at a
 * time. The friend image is placed per chapter, and the font size is taken from settings and saved
 * back when changed. Init() runs once, and Init(Friend) runs per friend before ShowStory(int).
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class StoryBoard : MonoBehaviour
{
    /// <summary>
    /// X position of the friend image for chapters 0 to 3; y is fixed at -543.
    /// </summary>
    readonly int[] friendPos = { -273, -229, -215, -175 };
    /// <summary>
    /// Indexed by the FontSizeIdx setting, from 0 (35) to 6 (65).
    /// </summary>
    readonly int[] fontSizes =
    {
        35, 40, 45, 50, 55, 60, 65
    };

    public const string storyPath = "story/";

    private Text storyText;
    private Image friend;

    /// <summary>
    /// Indexed as [chapter, page].
    /// </summary>
    private string[,] storys = new string[4,2];

    private Friend info;
    private int story;
    private int page;
    private int fontSizeIdx;


    public void Init()
    {
        storyText = GameObject.Find("Text").GetComponent<Text>();
        friend = transform.Find("Friend").GetComponent<Image>();
        gameObject.SetActive(false);
    }

    public void Init(Friend info)
    {
        this.info = info;

        friend.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(info.Type));
        // Page resets to 0 only here, when a friend is loaded.
        page = 0;
        fontSizeIdx = Singleton<SettingMng>.Instance.Value.FontSizeIdx;
        Read();
    }

    public void Read()
    {
        TextAsset textAsset = Resources.Load<TextAsset>(storyPath + info.Type.ToString());
        // Without an asset the previously read text is kept.
        if (textAsset == null)
            return;

        StringReader r = new StringReader(textAsset.text);

        // A fresh array keeps the previous friend's pages from showing through.
        storys = new string[4, 2];

        // Chapters are searched in sequence, so they must appear in order 0 to 3. If a chapter
        // marker is missing, the reader runs to the end and that chapter and any after it stay
        // null.
        for (int n = 0; n < 4; n++)
        {
            string storyLine = "<story:" + n.ToString();
            // 1. 보여줘야할 스토리까지 Line 스킵
            while (r.Peek() != -1)
            {
                if (r.ReadLine().Contains(storyLine))
                {
                    break;
                }
            }

            string input = string.Empty;
            int pageNum = 0;

            // 2. Story 읽기
            while (r.Peek() != -1)
            {
                string readValue = r.ReadLine();
                if (readValue.Contains("<story:end>"))
                {
                    break;
                }
                // "<p:end>" is tested before "<p:" because it also contains "<p:". Lines are
                // joined without breaks: "<story:0", "<p:", "Hi", "there", "<p:end>" gives page 0
                // "Hithere".
                if (readValue.Contains("<p:end>"))
                {
                    storys[n, pageNum++] = input;
                }
                else if (readValue.Contains("<p:"))
                {
                    input = string.Empty;
                }
                else
                {
                    input += readValue;
                }
            }
        }
        r.Close();
    }

    private void SetFriendPos()
    {
        friend.transform.localPosition = new Vector2(friendPos[story], -543);
    }

    public void ShowStory(int story)
    {
        gameObject.SetActive(true);
        this.story = story;
        // ShowStory(int) sets the chapter, while ShowStory() redraws the current chapter and page.
        storyText.text = storys[story, page];
        SetFriendPos();
        SetTextForm();
    }

    public void ShowStory()
    {
        gameObject.SetActive(true);
        storyText.text = storys[story, page];
        SetFriendPos();
        SetTextForm();
    }

    private void SetTextForm()
    {
        // The font size is set first, because preferredHeight depends on it. The text box and its
        // parent then grow to fit the text at a fixed width.
        storyText.fontSize = fontSizes[fontSizeIdx];
        storyText.GetComponent<RectTransform>().sizeDelta = new Vector2(837.6f, storyText.preferredHeight);
        storyText.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(837.6f, storyText.preferredHeight);
    }

    public void FontZoomIn()
    {
        // At the largest size the call does nothing. Otherwise the page is redrawn and the new
        // index is saved to settings.
        if(fontSizeIdx != fontSizes.Length - 1)
        {
            fontSizeIdx++;
            ShowStory();
            Singleton<SettingMng>.Instance.Value.ChangeFontSize(fontSizeIdx);
        }
    }
    public void FontZoomOut()
    {
        if(fontSizeIdx != 0)
        {
            fontSizeIdx--;
            ShowStory();
            Singleton<SettingMng>.Instance.Value.ChangeFontSize(fontSizeIdx);
        }
    }

    public void PrevStory()
    {
        if (story != 0)
        {
            story--;
            ShowStory();
        }
    }

    public void NextStory()
    {
        // Only chapters the friend has reached can be shown: with Story 2, chapters 0 and 1.
        if (story < info.Story - 1)
        {
            story++;
            ShowStory();
        }
    }

    public void NextPage()
    {
        // A chapter holds at most two pages; an empty second page is not shown.
        if (page < storys.GetLength(1) - 1 && storys[story, page + 1] != null)
        {
            page++;

            ShowStory();
        }
    }

    public void PrevPage()
    {
        if (page != 0)
        {
            page--;

            ShowStory();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
