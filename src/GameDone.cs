/*
 * Shows the end message for a job, success or not, then passes the job and item count to
 * DoneBoard, which pays out either way.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDone : MonoBehaviour
{
    public Text memo;
    public DoneBoard doneBoard;
    public GameObject failReason;

    public void Load(Parttime parttime, bool success, int itemCnt)
    {
        gameObject.SetActive(true);
        if (success)
        {
            memo.text = "덕분에 일을 성공적으로 마무리했어요! 고마워요 :>";
            failReason.SetActive(false);
        }
        else
            memo.text = "실수해도 괜찮아요! 다음에는 더\n멋지게 해낼거에요 :>";
        doneBoard.Load(parttime, itemCnt);
    }
}
