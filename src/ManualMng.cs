/*
 * Shows one manual page at a time from the children of contents. Paging wraps from the last page,
 * index 13, back to 0 and from 0 to 13.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManualMng : MonoBehaviour
{
    public Transform contents;

    /// <summary>
    /// -1 means no page has been shown yet, and ManualOff then does nothing, not even hide this
    /// object.
    /// </summary>
    int prevPage = -1;

    public void ManualOn()
    {
        gameObject.SetActive(true);
        ToPage(0);
    }

    public void ManualOff()
    {
        if (prevPage != -1)
        {
            contents.GetChild(prevPage).gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    public void ToPage(int page)
    {
        if (prevPage != -1)
        {
            contents.GetChild(prevPage).gameObject.SetActive(false);
        }

        prevPage = page;

        contents.GetChild(page).gameObject.SetActive(true);
    }

    public void ToNext()
    {
        if (prevPage == 13)
        {
            ToPage(0);
            return;
        }

        ToPage(prevPage + 1);
    }

    public void ToPrev()
    {
        if (prevPage == 0)
        {
            ToPage(13);
            return;
        }

        ToPage(prevPage - 1);
    }
}
