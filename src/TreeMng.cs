using UnityEngine;

public class TreeMng : MonoBehaviour
{
    public TreeBoard treeBoard;
    public TreeFriendSelect treeFrdSelect;
    public TreeMenuSelect treeMenuSelect;
    public StarShow starShow1;
    public StarShow starShow2;

    void Awake()
    {
        // The board is set up and the friend picker loaded before the star displays are set up.
        treeBoard.Init();
        treeFrdSelect.Load();
        starShow1.Init();
        starShow2.Init();
    }

    public void Close()
    {
        treeBoard.Close();
        treeFrdSelect.Close();
        // The friend picker is reopened and refilled after Close, leaving it as the first panel seen.
        treeFrdSelect.gameObject.SetActive(true);
        treeFrdSelect.Load();
        treeMenuSelect.PerfactClose();
    }
}
