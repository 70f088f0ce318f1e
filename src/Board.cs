using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Board : MonoBehaviour
{
    List<GameObject> boards = new List<GameObject>();
    private int page;

    /// <summary>
    /// Activates this board's own object, then adds a hidden page from the prefab to boards. The
    /// returned RectTransform's size bounds the layout.
    /// </summary>
    private RectTransform CreateBoard(string prefabPath, Transform parent)
    {
        gameObject.SetActive(true);

        GameObject go = Instantiate<GameObject>(Resources.Load<GameObject>(prefabPath), parent);

        go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        go.SetActive(false);

        boards.Add(go);

        return go.GetComponent<RectTransform>();
    }

    /// <summary>
    /// 자식 오브젝트들을 다양한 형태로 인스턴스화해주는 pagination
    /// </summary>
    protected void Load(GameObject[] array, string prefabPath, float xOffset = 1, float yOffset = 1, Transform parent = null, int find = -1)
    {
        // Only the page index resets. Old pages stay in boards, so a second Load appends to them
        // unless DestroyAllPages ran first.
        Init();

        // With no items, no page is created or opened.
        if (array.Length == 0)
        {
            return;
        }

        float maxHeightLine = 0;        // 한줄에서 가장 높은 오브젝트 높이는 얼마? line은 가장 높은 오브젝트와 비교하여 높이를 결정한다.
        Vector2 pos = new Vector2(xOffset, yOffset);
        
        if (parent == null)
        {
            parent = this.transform;
        }

        RectTransform boardRecTrans = CreateBoard(prefabPath, parent);

        foreach (GameObject item in array)
        {
            RectTransform itemRectTrans = item.GetComponent<RectTransform>();

            float height = itemRectTrans.sizeDelta.y;
            float width = itemRectTrans.sizeDelta.x;

            Vector2 checkMax = new Vector2(xOffset, yOffset);
            // An item that cannot fit an empty page, with a gap on both sides, is skipped and
            // never placed.
            if (checkMax.x + width + xOffset > boardRecTrans.sizeDelta.x)
            {
                continue;
            }
            else if (checkMax.y + height + yOffset > boardRecTrans.sizeDelta.y)
            {
                continue;
            }

            // Example: pos.x 1, width 100, xOffset 1 gives nextPos.x 102. nextPos.y is the item's
            // bottom edge.
            Vector2 nextPos = new Vector2(pos.x + width + xOffset, pos.y + height);

			// 줄바꿈 체크
			if (nextPos.x - xOffset > boardRecTrans.sizeDelta.x)
			{
				pos = new Vector2(xOffset, pos.y + maxHeightLine + yOffset);
				nextPos = new Vector2(pos.x + width + xOffset, pos.y + height);
				maxHeightLine = height;
			}

			// When the bottom overflows, a new page is created and the item goes to its top-left
			// corner.
			if (nextPos.y > boardRecTrans.sizeDelta.y)
			{
				// 판자 교체 필요
				boardRecTrans = CreateBoard(prefabPath, parent);

				// 새 판자에 배치 초기화
				pos = new Vector2(xOffset, yOffset);
				nextPos = new Vector2(pos.x + width + xOffset, pos.y + height);
                maxHeightLine = height;
            }

            // The line's height counts only the items placed on it.
            maxHeightLine = Mathf.Max(maxHeightLine, height);

            // Every item needs a UIItem component. y is negated because rows grow downward from
            // the top.
            item.transform.SetParent(boardRecTrans.transform, false);
            UIItem info = item.GetComponent<UIItem>();
            info.rectTrans.localScale = new Vector3(1f, 1f, 1f);
            info.rectTrans.localPosition = new Vector2(pos.x, -pos.y);
            info.rectTrans.sizeDelta = new Vector2(width, height);

            pos.x = nextPos.x;
        }

		//자식 오브젝트를 배치하고 나면

		if(find == -1)
		{
			//첫 페이지 활성화
			OpenPage(page);
		}
		else
		{
			// find -1 opens page 0, set by Init. Any other value opens the first page holding a
			// MaterialUI of that type.
			FindPage(find);
		}
	}

    /// <summary>
    /// 모든 페이지 삭제
    /// </summary>
    public void DestroyAllPages()
    {
        foreach (GameObject item in boards)
        {
            Destroy(item);
        }

        boards.Clear();
    }

    /// <summary>
    /// 창 닫기 버튼 클릭 시
    /// </summary>
    public virtual void Close()
    {
        //모든 페이지 삭제
        DestroyAllPages();
    }

    /// <summary>
    /// 이전 페이지 버튼 클릭 시
    /// </summary>
    public virtual void Prev()
    {
        if (page <= 0)
        {
            // Prev and Next wrap around between the first and last page.
            OpenPage(boards.Count - 1);
            return;
        }

        OpenPage(page - 1);
    }

    /// <summary>
    /// 다음 페이지 버튼 클릭 시
    /// </summary>
    public virtual void Next()
    {
        if (page >= boards.Count - 1)
        {
            OpenPage(0);
            return;
        }

        OpenPage(page + 1);
    }

	/// <summary>
	/// 찾는 인벤토리 타입하고 일치하는 보드를 연다
	/// </summary>
	public void FindPage(int last)
	{
		for (int i = 0, max = boards.Count; i < max; i++)
		{
			// Includes inactive children, since every page except the open one is hidden.
			MaterialUI matUI = boards[i].GetComponentsInChildren<MaterialUI>(true).ToList().Find(m => (int)m.info.Meta.Type == last);
			
			if (matUI != null)
			{
				OpenPage(i);
				return;
			}
		}

		OpenPage(0);
	}

	/// <summary>
	/// 초기화
	/// </summary>
	private void Init()
    {
        //페이지 시작은 첫 페이지부터
        this.page = 0;
    }

    /// <summary>
    /// 해당 페이지 열기
    /// </summary>
    private void OpenPage(int open)
    {
        // An index past the last page is ignored, and the current page stays open.
        if (open >= boards.Count)
        {
            return;
        }

        // 지금 페이지는 안 보이게
        boards[page].SetActive(false);

        //갱신
        page = open;

        //새 페이지는 활성화
        boards[page].SetActive(true);
    }
}
