/*
 * Routes a chosen part-time job to one of three child boards that Init finds by name under this
 * object. Each Load method reads ParttimeDataMng's data. With no friend assigned it opens
 * CharChoiceBoard for that job, and with a friend whose interval has passed it loads DoneBoard.
 * Otherwise it shows WorkBoard with the remaining time. Init must run before any Load or Close,
 * because both use the cached children.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ParttimeOption : MonoBehaviour
{
    GameObject charChoice;
    GameObject work;
    GameObject done;

    /// <summary>
    /// Only CharChoice and Done are hidden here; Work is left as it is.
    /// </summary>
    public void Init()
    {
        charChoice = transform.Find("CharChoice").gameObject;
        work = transform.Find("Work").gameObject;
        done = transform.Find("Done").gameObject;
        charChoice.SetActive(false);
        done.SetActive(false);
    }

    public void LoadBabysitter()
    {
        if(Singleton<ParttimeDataMng>.Instance.Value.BabysitterFrd == null)
        {
            charChoice.SetActive(true);
            // Job is assigned before Load so that Load sees which job to offer.
            charChoice.GetComponent<CharChoiceBoard>().Job = Parttime.Babysitter;
            charChoice.GetComponent<CharChoiceBoard>().Load();
        }
        else
        {
            // A job counts as done only when the elapsed time exceeds its interval, and a start
            // time that was never set counts as done.
            if(Singleton<ParttimeDataMng>.Instance.Value.BabysitterDone())
            {
                done.GetComponent<DoneBoard>().Load(Parttime.Babysitter, 1);
            }
            else
            {
                work.SetActive(true);
                work.GetComponent<WorkBoard>().Load(Parttime.Babysitter);
            }
        }
    }

    /// <summary>
    /// The sandwich, delivery and salon loaders repeat the babysitter flow with their own data and
    /// job values.
    /// </summary>
    public void LoadSandwich()
    {
        if (Singleton<ParttimeDataMng>.Instance.Value.SandwichFrd == null)
        {
            charChoice.SetActive(true);
            charChoice.GetComponent<CharChoiceBoard>().Job = Parttime.Sandwich;
            charChoice.GetComponent<CharChoiceBoard>().Load();
        }
        else
        {
            if (Singleton<ParttimeDataMng>.Instance.Value.SandwichDone())
            {
                done.GetComponent<DoneBoard>().Load(Parttime.Sandwich, 1);
            }
            else
            {
                work.SetActive(true);
                work.GetComponent<WorkBoard>().Load(Parttime.Sandwich);
            }
        }
    }

    public void LoadDelivery()
    {
        if (Singleton<ParttimeDataMng>.Instance.Value.DeliveryFrd == null)
        {
            charChoice.SetActive(true);
            charChoice.GetComponent<CharChoiceBoard>().Job = Parttime.Delivery;
            charChoice.GetComponent<CharChoiceBoard>().Load();
        }
        else
        {
            if (Singleton<ParttimeDataMng>.Instance.Value.DeliveryDone())
            {
                done.GetComponent<DoneBoard>().Load(Parttime.Delivery, 1);
            }
            else
            {
                work.SetActive(true);
                work.GetComponent<WorkBoard>().Load(Parttime.Delivery);
            }
        }
    }

    public void LoadSalon()
    {
        if (Singleton<ParttimeDataMng>.Instance.Value.SalonFrd == null)
        {
            charChoice.SetActive(true);
            charChoice.GetComponent<CharChoiceBoard>().Job = Parttime.Salon;
            charChoice.GetComponent<CharChoiceBoard>().Load();
        }
        else
        {
            if (Singleton<ParttimeDataMng>.Instance.Value.SalonDone())
            {
                done.GetComponent<DoneBoard>().Load(Parttime.Salon, 1);
            }
            else
            {
                work.SetActive(true);
                work.GetComponent<WorkBoard>().Load(Parttime.Salon);
            }
        }
    }

    /// <summary>
    /// Closes every child board before hiding this object.
    /// </summary>
    public void Close()
    {
        charChoice.GetComponent<CharChoiceBoard>().Close();
        work.GetComponent<WorkBoard>().Close();
        done.GetComponent<DoneBoard>().Close();
        gameObject.SetActive(false);
    }
}
