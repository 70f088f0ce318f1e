/*
 * Spawns cafe guests on a timer and gives each a free seat. On each tick it forgets destroyed
 * guests, freeing their seats, and, if at most four are waiting to order and seats remain, creates
 * a guest of a random friend type not already present. Seats are numbered floor*10 + table*2 +
 * chair over 30 slots, and the usable count maxSeat grows by 10 with each store upgrade. Init
 * clears all current guests and restarts the timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class CustomerMng : MonoBehaviour
{
    public SpriteAtlas seat;
    private readonly string customerPath = "prefab/friend/";
    private List<Transform> floors = new List<Transform>();
    private CafeType cafeType;
    private int maxSeat; //after upgrade
    private int upgradeCnt;
    private readonly int[] customerInterval = new int[5] { 5, 7, 10, 12, 15 };
    private List<Pair<Customer, int>> customers = new List<Pair<Customer, int>>();
    /// <summary>
    /// Index = floor*10 + table*2 + chair; for example, 23 is floor 2, table 1, chair 1, the same
    /// int[3] built for StartComing.
    /// </summary>
    private bool[] isSeat = new bool[30]; // 3층 : 순서 30개 변수 할당 // Customer.floors에서 floor랑 table로 구분
    private Coroutine customerRoutine;
    public void RemoveAll()
    {
        foreach (var cus in customers)
            cus.Left.RemoveOrder();
    }
    public void Init(CafeType cafeType, List<Transform> floors)
    {
        // During the tutorial nothing is reset or spawned.
        if (SettingMng.Instance.Value.IsTutorial)
            return;
        this.cafeType = cafeType;
        this.floors = floors;
        if (customerRoutine != null)
            StopCoroutine(customerRoutine);
        // Current guests are stopped and destroyed and every seat is freed before a new spawn loop
        // starts.
        foreach (var cus in customers)
        {
            cus.Left.isStop = true;
            cus.Left.StopAll();
            Destroy(cus.Left.gameObject);
        }
        isSeat = new bool[30];
        customers.Clear();
        CustomerCome();
    }
    public void CustomerCome()
    {
        upgradeCnt = StoreMng.Instance.Value.Get(cafeType).upgrade.Count;
        // With no upgrades only seats 0 to 9 on the ground floor are used; each upgrade unlocks
        // the next floor's ten.
        maxSeat = (upgradeCnt + 1) * 10;
        customerRoutine = StartCoroutine(CustomerRoutine());
    }
    IEnumerator CustomerRoutine()
    {
        while (true)
        {
            // 손님이 드는 시간
            int customerTime = customerInterval[UnityEngine.Random.Range(0, 5)];
            customerTime = 5;
            yield return new WaitForSeconds(customerTime);
            // 현재 손님 수에대한 clear 1
            for (int i = 0; i < customers.Count; i++)
                if (customers[i].Left == null) // 안 비워질 수도 있음
                    isSeat[customers[i].Right] = false;
            customers.RemoveAll((c) => { return c.Left == null; }); // List에서 제거
            // 손님 입장
            if (OrderMng.Instance.CountWaiter() <= 4)
                if (customers.Count != maxSeat)
                {
                    // 손님 타입 검색
                    FriendType? type = MyFrdMng.Instance.Value.GetTypeByRandom();
                    if (type != null) // 손님 타입이 있을 때
                        if (customers.Find((c) => { return c.Left.type == type; }) == null) // 현재 손님 리스트에 해당 타입이 없을 때
                        {
                            // 손님 타입으로 손님 불러오기
                            Customer customer = Instantiate(Resources.Load<Customer>(customerPath + type.ToString()));
                            customer.floors = floors;
                            customer.seat = seat;
                            // 진행
                            int seatIdx = UnityEngine.Random.Range(2, maxSeat); // 자신자리 ? 그 다음 : 2
                            // A start on a floor's first two seats moves past them, as the probe does.
                            if (seatIdx % 10 < 2) seatIdx += 2;
                            int startSeat = seatIdx;
                            bool first = true;
                            while (isSeat[seatIdx] && (seatIdx != startSeat || first)) // do while 문
                            {
                                first = false;
                                seatIdx++;
                                if (seatIdx == maxSeat) // 1층
                                    seatIdx = 2;
                                else if (seatIdx == 10) // 2층
                                    seatIdx = 12;
                                else if (seatIdx == 20) // 3층
                                    seatIdx = 22;
                            }
                            int[] seatNumbers = new int[6] { 0, 1, 10, 11, 20, 21 };
                            // If every probed seat is taken, a random table 0 seat on an unlocked
                            // floor is used instead, scanning forward with wrap-around; with one
                            // upgrade the candidates are 0, 1, 10 and 11.
                            if (isSeat[seatIdx])
                            {
                                int idx = UnityEngine.Random.Range(0, (upgradeCnt + 1) * 2);
                                while (isSeat[seatNumbers[idx]])
                                {
                                    idx++;
                                    if (idx == (upgradeCnt + 1) * 2)
                                        idx = 0;
                                }
                                seatIdx = seatNumbers[idx];
                            }
                            customers.Add(new Pair<Customer, int>(customer, seatIdx));
                            isSeat[seatIdx] = true;
                            // Example: seat 15 gives floor 1, table (15 - 10) / 2 = 2 and chair 1.
                            customer.StartComing((FriendType)type, cafeType, new int[3] { seatIdx / 10, (seatIdx - (seatIdx / 10) * 10) / 2, seatIdx % 2 });
                        }
                }
        }
    }
}
