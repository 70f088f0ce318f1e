/*
 * Owns the part-time screen's boards: Start runs Init on the option, work board, ticket generator
 * and both star displays, then routes the input action to Close, which closes the option and
 * character-choice boards.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParttimeMng : MonoBehaviour
{
    public InputController input;
    public ParttimeOption parttime;
    public CharChoiceBoard charChoice;
    public WorkBoard work;
    public TicketGenerator ticket;

    public StarShow starShow1;
    public StarShow starShow2;


    // Start is called before the first frame update
    void Start()
    {
        Init();
        input.action = () => Close();
    }

    public void Init()
    {
        parttime.Init();
        work.Init();
        ticket.Init();
        starShow1.Init();
        starShow2.Init();

    }

    public void Close()
    {
        parttime.Close();
        charChoice.Close();
    }

}
