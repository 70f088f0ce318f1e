using UnityEngine;

/// <summary>
/// 인벤토리 데이터에 대한 querying은 이걸로만 엑세스하여 작업
/// </summary>
public class InventoryMng : Singleton<InventoryMng>
{
    private Inventory inventory = new Inventory();

    public Inventory Value {  get { return inventory; } }

    /// <summary>
    /// 인벤토리 정보를 시리얼라이즈된 파일로부터 읽어옴
    /// </summary>
    public void Load()
    {
        inventory = SaveLoadMng.LoadInventory();

        // First run grants 10 of each Cafe0 material, 10 Dog, 10 Rabbit, 10 tickets and 200
        // berries. None of this is written until Save is called.
        if (inventory == null)
        {
            inventory = new Inventory();

            // 초기 머티리얼 설정
			MaterialMng.Instance.ForEach(CafeType.Cafe0, x =>
			{
				InventoryMng.Instance.Value.Add(x.Type, 10);
			});

			// 초기 오브젝트 설정
			InventoryMng.Instance.Value.Add(ItemType.Dog, 10);
            InventoryMng.Instance.Value.Add(ItemType.Rabbit, 10);

			// 초기 티켓 설정
			Singleton<InventoryMng>.Instance.Value.AddTicket(10);

			// 초기 베리 설정
			Singleton<InventoryMng>.Instance.Value.Add(200);
		}
        else
        {
            // Only data loaded from a file passes through VersionUpgrade.
            inventory.VersionUpgrade();
        }
    }

    /// <summary>
    /// 실시간으로 게임 정보를 시리얼라이즈하여 파일 저장
    /// </summary>
    public void Save()
    {
        SaveLoadMng.SaveInventory(Value);
    }
}
