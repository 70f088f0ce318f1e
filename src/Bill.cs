using UnityEngine;

/// <summary>
/// 고객과 주문할 메뉴가 오브젝트화된 데이터구조
/// </summary>
[System.Serializable]
public class Bill
{
    public Customer who;
    public MenuMeta menu;

    // 생성자 주입 받을 거임 
    public Bill(Customer who, MenuMeta menu)
    {
        this.who = who;
        this.menu = menu;
    }
	
	/// <summary>
	/// 카페에 보유중인 모든 음료 중에서 고객이 주문할 음료 객체를 랜덤으로 뽑아 구조체 데이터를 리턴
	/// </summary>
    public static Bill BuildRandomDrink(Customer who, CafeType type)
    {
        // The menu is drawn at random by MenuMng from the given cafe type's drinks.
        return new Bill(who, MenuMng.Instance.RandomDrinkPick(type));
    }

	/// <summary>
	/// 카페에 보유중인 모든 음식 중에서 고객이 주문할 음식 객체를 랜덤으로 뽑아 구조체 데이터를 리턴
	/// </summary>
	public static Bill BuildRandomEat(Customer who, CafeType type)
    {
        return new Bill(who, MenuMng.Instance.RandomEatPick(type));
    }
}
