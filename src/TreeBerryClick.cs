using UnityEngine;

public class TreeBerryClick : MonoBehaviour
{
    /// <summary>
    /// Weighted berry table: 2 and 3 berries have a 2/5 chance each and 1 berry has a 1/5 chance.
    /// </summary>
    readonly int[] berryGet = { 2, 2, 1, 3, 3 };
    private MyBerry myBerry;

    public void ClickBerry()
    {
        // MyBerry is looked up once, on the first click.
        if(myBerry == null)
        {
            myBerry = transform.parent.parent.Find("MyBerry").GetComponent<MyBerry>();
        }
        int berry = berryGet[Random.Range(0, 5)];
        InventoryMng.Instance.Value.Add(berry);
        myBerry.ShowDiff(berry);
        myBerry.ShowBerry();
        gameObject.SetActive(false);
    }
}
