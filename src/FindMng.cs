/*
 * On Start, initializes item use and the search screen, runs the first ChkCon after Init, then
 * initializes both star displays.
 */
using UnityEngine;

public class FindMng : MonoBehaviour
{
    public FindConChk find;
    public ItemUse itemUse;

    public StarShow starShow1;
    public StarShow starShow2;
    private void Start()
    {
        itemUse.Init();
        find.Init();
        find.ChkCon();
        starShow1.Init();
        starShow2.Init();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
