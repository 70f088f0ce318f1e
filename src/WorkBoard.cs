/*
 * Shows the waiting screen for a job that is still running. Load activates this board and the
 * job's panel, builds the assigned friend's face on it, writes the remaining minutes into the
 * panel's Text and records the job in AdMobMng's option field. Load does not hide the other
 * panels; Close hides all four and the board, and that is what clears them between jobs.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkBoard : MonoBehaviour
{
    public Transform charPos;
    public AdMobMng ad;

    GameObject babysitter;
    GameObject sandwich;
    GameObject delivery;
    GameObject salon;

    /// <summary>
    /// The face currently built; Load destroys it before building the next one, so only one face
    /// exists at a time.
    /// </summary>
    FriendUI character;

    public void Init()
    {
        babysitter = transform.Find("Babysitter").gameObject;
        sandwich = transform.Find("Sandwich").gameObject;
        delivery = transform.Find("Delivery").gameObject;
        salon = transform.Find("Salon").gameObject;
        babysitter.SetActive(false);
        sandwich.SetActive(false);
        delivery.SetActive(false);
        salon.SetActive(false);

        gameObject.SetActive(false);
    }

    public void Load(Parttime parttime)
    {
        gameObject.SetActive(true);
        switch (parttime)
        {
            case Parttime.Babysitter:
                ad.option = Parttime.Babysitter;
                if (character != null)
                    GameObject.Destroy(character.transform.gameObject);
                // frd is declared here and reused by the later cases, since all cases of a switch
                // share one scope.
                Friend frd = Singleton<ParttimeDataMng>.Instance.Value.BabysitterFrd;
                // The face is parented to the job's panel, so hiding the panel hides the face too.
                character = FriendUI.BuildFace(frd, charPos.position, babysitter.transform);
                babysitter.SetActive(true);
                // Whole minutes are truncated and then 1 is added, so 14.3 minutes left shows 15
                // and 0.5 shows 1; truncation toward zero also turns -0.5 into 1.
                babysitter.GetComponentInChildren<Text>().text = "돌아올 때까지\n"+ ((int)Singleton<ParttimeDataMng>.Instance.Value.BabysitterRemain().TotalMinutes + 1) + "분 남았어요!";

                break;

            case Parttime.Sandwich:
                ad.option = Parttime.Sandwich;
                if (character != null)
                    GameObject.Destroy(character.transform.gameObject);
                frd = Singleton<ParttimeDataMng>.Instance.Value.SandwichFrd;
                character = FriendUI.BuildFace(frd, charPos.position, sandwich.transform);
                sandwich.SetActive(true);
                sandwich.GetComponentInChildren<Text>().text = "돌아올 때까지\n" + ((int)Singleton<ParttimeDataMng>.Instance.Value.SandwichRemain().TotalMinutes + 1) + "분 남았어요!";

                break;

            case Parttime.Delivery:
                ad.option = Parttime.Delivery;
                if (character != null)
                    GameObject.Destroy(character.transform.gameObject);
                frd = Singleton<ParttimeDataMng>.Instance.Value.DeliveryFrd;
                character = FriendUI.BuildFace(frd, charPos.position, delivery.transform);
                delivery.SetActive(true);
                delivery.GetComponentInChildren<Text>().text = "돌아올 때까지\n" + ((int)Singleton<ParttimeDataMng>.Instance.Value.DeliveryRemain().TotalMinutes + 1) + "분 남았어요!";

                break;
            case Parttime.Salon:
                ad.option = Parttime.Salon;
                if (character != null)
                    GameObject.Destroy(character.transform.gameObject);
                frd = Singleton<ParttimeDataMng>.Instance.Value.SalonFrd;
                character = FriendUI.BuildFace(frd, charPos.position, salon.transform);
                salon.SetActive(true);
                salon.GetComponentInChildren<Text>().text = "돌아올 때까지\n" + ((int)Singleton<ParttimeDataMng>.Instance.Value.SalonRemain().TotalMinutes + 1) + "분 남았어요!";

                break;
        }
    }

    public void Close()
    {

        babysitter.SetActive(false);
        sandwich.SetActive(false);
        delivery.SetActive(false);
        salon.SetActive(false);

        gameObject.SetActive(false);
    }
}
