/*
 * Grants tickets over time and keeps a text counter up to date. Init adds the tickets earned while
 * away, resets the ticket time if any were added, and shows the count capped at 999. It then waits
 * out TimeMng's remaining time before TicketGet loops: add one ticket, reset the time, update the
 * text, and wait for the next interval.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TicketGenerator : MonoBehaviour
{
    readonly int ticketGet = 1;
    TimeSpan timeInterval;
    Text count;

    public void Init()
    {
        // A counter text is used only when this object has children; without one, tickets are
        // still granted.
        if (transform.childCount != 0)
            count = GetComponentInChildren<Text>();
        else count = null;

        int getCount = Singleton<TimeMng>.Instance.Value.GetTicketCount();
        if (getCount > 0)
        {
            Singleton<InventoryMng>.Instance.Value.AddTicket(getCount);
            Singleton<TimeMng>.Instance.Value.ChangeTicketTime();
        }

        if (count != null)
        {
            int shownTicket = Singleton<InventoryMng>.Instance.Value.Ticket;
            // Init caps the display at 999, so 1200 shows "999"; TicketGet writes the raw count.
            if (shownTicket > 999)
            {
                shownTicket = 999;
            }
            count.text = shownTicket.ToString();
        }
        StartCoroutine(RemainGet(Singleton<TimeMng>.Instance.Value.TicketTimeRemain()));
    }

    IEnumerator RemainGet(TimeSpan t)
    {
        yield return new WaitForSeconds((float)t.TotalSeconds);
        StartCoroutine(TicketGet());
    }

    IEnumerator TicketGet()
    {
        while (true)
        {
            Singleton<InventoryMng>.Instance.Value.AddTicket(ticketGet);
            Singleton<TimeMng>.Instance.Value.ChangeTicketTime();
            timeInterval = Singleton<TimeMng>.Instance.Value.TicketTimeRemain();
            if (count != null)
            {
                count.text = Singleton<InventoryMng>.Instance.Value.Ticket.ToString();
            }
            // Both coroutines belong to this MonoBehaviour, so they stop if its GameObject is
            // deactivated or destroyed.
            yield return new WaitForSeconds((float)timeInterval.TotalSeconds);
        }
    }
}
