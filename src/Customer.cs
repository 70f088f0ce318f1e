/*
 * Drives one cafe guest from the entrance through the order queue, up the stairs to an assigned
 * seat, through a minute at the table and back out the door, where it is destroyed. Movement is a
 * chain of Movement.MoveStart calls whose callbacks start the next leg, and legs end by
 * reparenting the guest under a container named by a number plus "b" on the current floor. Orders
 * become Bill objects pushed into OrderMng, which calls back OrderGet, WrongOrderGet, ShowOrder
 * and StepForward as the queue advances. A background coroutine shows a handshake bubble while
 * isBonus is set, and GetBonus pays its reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.U2D;
using UnityEngine.UI;

public class Customer : MonoBehaviour
{
    public SpriteAtlas seat; // image of onoffLogic
    public Movement movement; // object controll
    public GameObject[] bubbles = new GameObject[4];  // 0 : emotion / 1 : one order / 2 : two order / 3 : bonus
    public FriendType type; // onoffLogic 손님 확인용 friend type
    private CafeType cafeType; // 카페 타입
    /// <summary>
    /// Both tables are indexed by Random.Range(0, 5) in GetBonus, so each handshake gives 2 to 4 of
    /// each.
    /// </summary>
    private readonly int[] happinessBonus = new int[5] { 2, 2, 3, 3, 4 }; // happiness 행운
    private readonly int[] berryBonus = new int[5] { 2, 2, 3, 3, 4 }; // 베리 행운
    public List<Transform> floors; // 층계관리
    private Vector2 startPos = new Vector2(0, 847); // 1층입구
    private Vector2 orderPos = new Vector2(0, -530); // 대기줄 1
    private int[] table; // [0] : floor, [1] : tableNumber [2] : chairNumb
    private Vector2 upStairStartPos = new Vector2(-191, 813); // 2~3층으로 올라가기 시작 
    private Vector2 upStairDestPos = new Vector2(-636, 1073); // 2~3층으로 올라가기 끝
    private Vector2 downStairStartPos = new Vector2(140, -547); // 1~2층으로 내려가기 시작
    private Vector2 downStairDestPos = new Vector2(658, -841); // 1~2층으로 내려가기 끝
    private OrderBoard orderBoard; // 음료, 음식 사람 수
    /// <summary>
    /// After OrderStart it holds how many items are still to come after the one shown: 0 for a
    /// single order, 1 for two.
    /// </summary>
    private int orderCnt; // 주문할 때마다 +,-
    /// <summary>
    /// Starts at 0, the ground floor, and is the floor CuSetParent and MenuSetParent use to find a
    /// container.
    /// </summary>
    private int curFloor; // 현재 손님이 있는 층
    public bool isStop; // 시간이 지났을 때 안나타나게 하기

    /// <summary>
    /// bills[0] is the item currently wanted; bills[1] is the second item, or, after the first
    /// delivery, the one already served.
    /// </summary>
    private MenuType?[] bills = new MenuType?[2]; // 주문 목록
    private bool isBonus = true; // 악수할 수 있는 건지
    private Text[] text = new Text[2]; // onoffBubble에서 +text
    private Transform[] menuImg = new Transform[2]; // onoffLogic 메뉴 올려놓는거

    /**
     * 손님 생성: floor -> tableNumber 
     */
    public void StartComing(FriendType type, CafeType cafeType, int[] table)
    {
        // Resources.FindObjectsOfTypeAll also returns inactive objects; the first OrderBoard found
        // is used.
        orderBoard = Resources.FindObjectsOfTypeAll<OrderBoard>()[0];
        text[0] = bubbles[3].transform.GetChild(0).GetComponent<Text>();
        text[1] = bubbles[3].transform.GetChild(1).GetComponent<Text>();
        this.type = type;
        this.cafeType = cafeType;
        this.table = table;
        // curFloor is still 0 here, so the guest starts in container "5b" on the ground floor at
        // the entrance.
        CuSetParent(5);
        transform.localPosition = startPos;
        // A guest already marked isStop is placed but never starts walking or cycling the
        // handshake bubble.
        if (!isStop)
        {
            StartCoroutine(BonusRoutine());
            // The handshake bubble stays hidden while queuing; OrderGet turns it back on.
            isBonus = false;
            GoToOrder();
        }
    }

    /**> Order Routine Start <**/
    // ---------------------------------------------------------
    private void GoToOrder()
    {
        // The guest aims for the slot behind everyone already queued, 150 units per waiter: with
        // two waiters the target is y = -530 + 300 = -230. This guest has not pushed a bill yet,
        // so it is not counted. If the count changed during the walk, the target is recomputed
        // instead of ordering.
        int waiterCnt = OrderMng.Instance.CountWaiter();
        movement.MoveStart(transform.localPosition, new Vector2(0, orderPos.y + 150 * waiterCnt), () => {
            if (waiterCnt != OrderMng.Instance.CountWaiter())
                GoToOrder();
            else
                OrderStart();
        }, CalSpeed(transform.localPosition, new Vector2(0, orderPos.y + 150 * waiterCnt)));
    }
    private void OrderStart()
    {
        // Random.Range with ints excludes 3, so orderCnt is 0 (drink only), 1 (food only) or 2
        // (drink, then food).
        orderCnt = UnityEngine.Random.Range(0, 3);
        if (orderCnt % 2 == 0)
        {
            Bill drinkBill = Bill.BuildRandomDrink(this, cafeType);
            OrderMng.Instance.Push(drinkBill);
            orderBoard.AddOrder(drinkBill.menu.Type);
            bills[0] = drinkBill.menu.Type;
        }
        /* (0 : X) / (1,2 : O) */
        if (orderCnt != 0)
        {
            Bill eatBill = Bill.BuildRandomEat(this, cafeType);
            OrderMng.Instance.Push(eatBill);
            orderBoard.AddOrder(eatBill.menu.Type);
            // A lone food order goes into bills[0] so the bubble shows it; with two items the food
            // is second.
            if (orderCnt == 1)
                bills[0] = eatBill.menu.Type;
            else
                bills[1] = eatBill.menu.Type;
        }
        /* (2,3) -> order bubble : - */
        if (orderCnt != 0)
            orderCnt--;

        // Only the front guest shows its bubble right away; guests further back are shown later by
        // OrderMng.Pop.
        if (OrderMng.Instance.CountWaiter() == 1)
            ShowOrder();
    }
    // 주문을 가져갔을 때
    public void OrderGet()
    {
        // Zero means the last item was just served, so the order bubbles hide, the handshake is
        // allowed and the guest heads for its table, climbing first when the seat is on an upper
        // floor.
        if (orderCnt == 0)
        {
            bubbles[1].SetActive(false);
            bubbles[2].SetActive(false);
            isBonus = true; // 인사하기 on
            if (curFloor == table[0])
                ToTable();
            else
                ToUpstair();
        }
        else
        {
            orderCnt--;
            // Swaps the items so the remaining one sits in bills[0] for the bubble, while the
            // served one stays in bills[1] for PutOrder to place on the table.
            MenuType order = bills[0].GetValueOrDefault();
            bills[0] = bills[1];
            bills[1] = order;
            ShowOrder();
        }
    }
    // 주문이 틀렸을 때
    public void WrongOrderGet()
    {
        // A wrong delivery sends the guest straight out without sitting; OrderMng then drops this
        // guest's other bills.
        ToDoor();
    }
    /**> Order Routine End <**/
    // ---------------------------------------------------------

    /**
     * Route: 기본 -> 계단으로 2층으로 올라감 -> 계단 방향으로 올라감
     *        -> 테이블로 마주보는 방향이 된 동안 -> 2층으로 내려감 -> 계단으로 1층으로 내려감
     */

    /* > Route: 1층 -> 2층(3층으로) 올라가기 */
    private void ToUpstair()
    {
        // Each leg starts from where the previous one ended: centre at stair height, reparent into
        // container 0b, walk to the stair foot and climb, then reappear on the next floor at the
        // end of the down-stair path and walk to its centre. It repeats until curFloor equals the
        // seat floor table[0].
        movement.MoveStart(transform.localPosition, new Vector2(0, upStairStartPos.y), () => { // Close
            CuSetParent(0); // to Upstair
            movement.MoveStart(transform.localPosition, upStairStartPos, () => { // Stop
                movement.MoveStart(transform.localPosition, upStairDestPos, () => { // Up
                    // curFloor is raised before CuSetParent so that the guest moves into the next
                    // floor's container.
                    curFloor++;
                    CuSetParent(5); // Set Down
                    transform.localPosition = downStairDestPos;
                    movement.MoveStart(transform.localPosition, downStairStartPos, () => { // Stop
                        movement.MoveStart(transform.localPosition, new Vector2(0, downStairStartPos.y), () => { // Close
                            if (curFloor == table[0])
                                ToTable();
                            else
                                ToUpstair();
                        }, CalSpeed(transform.localPosition, new Vector2(0, downStairStartPos.y)));
                    }, CalSpeed(transform.localPosition, downStairStartPos));
                }, CalSpeed(transform.localPosition, upStairDestPos));
            }, CalSpeed(transform.localPosition, upStairStartPos));
        }, CalSpeed(transform.localPosition, new Vector2(0, upStairStartPos.y)));
    }
    /* > Route: 2층(3층) -> 1층 내려가기 */
    private void ToDownStair()
    {
        movement.MoveStart(transform.localPosition, new Vector2(0, transform.localPosition.y), () => {
            CuSetParent(5); // Set Stop
            movement.MoveStart(transform.localPosition, new Vector2(0, downStairStartPos.y), () => {
                movement.MoveStart(transform.localPosition, downStairStartPos, () => {
                    movement.MoveStart(transform.localPosition, downStairDestPos, () => {
                        curFloor--;
                        CuSetParent(5); // Set Down
                        transform.localPosition = upStairDestPos;
                        movement.MoveStart(transform.localPosition, upStairStartPos, () => {
                            if (curFloor == 0)
                                ToDoor();
                            else
                                ToDownStair();
                        }, CalSpeed(transform.localPosition, upStairStartPos));
                    }, CalSpeed(transform.localPosition, downStairDestPos));
                }, CalSpeed(transform.localPosition, downStairStartPos));
            }, CalSpeed(transform.localPosition, new Vector2(0, downStairStartPos.y)));
        }, CalSpeed(transform.localPosition, new Vector2(0, transform.localPosition.y)));
    }
    /* > Route: 층 -> 테이블로 이동 */
    private void ToTable()
    {
        Vector2 tablePos = GetTablePos();
        // Walks vertically at x = 0 to the table's height, reparents into the table's container,
        // walks to the chair and then 60 units lower, where the seated routine starts.
        movement.MoveStart(transform.localPosition, new Vector2(0, tablePos.y), () => {
            CuSetParent(table[1]); // Set <Table>
            movement.MoveStart(transform.localPosition, tablePos, () => {
                movement.MoveStart(transform.localPosition, new Vector2(tablePos.x, tablePos.y - 60), () => {
                    StartCoroutine(EnjoyCoffeRoutine());
                }, CalSpeed(transform.localPosition, new Vector2(tablePos.x, tablePos.y - 60)));
            }, CalSpeed(transform.localPosition, tablePos));
        }, CalSpeed(transform.localPosition, new Vector2(0, tablePos.y)));
    }
    /* > Route: Table -> 1층문 나가기 */
    private void ToDoor()
    {
        // Reached only on floor 0; after Destroy this guest compares equal to null, which is how
        // CustomerMng frees its seat.
        movement.MoveStart(transform.localPosition, new Vector2(0, transform.localPosition.y), () => {
            CuSetParent(5); // Set Stop
            movement.MoveStart(transform.localPosition, startPos, () => { // Destroy
                Destroy(gameObject);
            }, CalSpeed(transform.localPosition, startPos));
        }, CalSpeed(transform.localPosition, new Vector2(0, transform.localPosition.y)));
    }

    /* caculate movement speed */
    private float CalSpeed(Vector2 start, Vector2 dest)
    {
        // The value is 4029 divided by the distance and then by 10, so it shrinks as a leg gets
        // longer: a 402.9-unit leg gives 1, an 805.8-unit leg gives 0.5.
        return (3907 + 122) / Vector2.Distance(start, dest) / 10; // 4029
    }
    /* Table animation */
    IEnumerator EnjoyCoffeRoutine()
    {
        // Swaps to the seated sprite at a smaller size; the guest is raised 186 while the emotion
        // bubble and both reward texts are lowered by the same amount.
        GetComponent<Image>().sprite = seat.GetSprite(type.ToString());
        GetComponent<RectTransform>().sizeDelta = new Vector2(274, 428);
        MoveY(transform, 186);
        MoveY(bubbles[0].transform, -186);
        MoveY(text[0].transform, -186);
        MoveY(text[1].transform, -186);
        PutOrder();
        // After 60 seconds seated, every change above is undone with the opposite offsets and the
        // table items are removed before leaving.
        yield return new WaitForSeconds(60);
        GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(type));
        GetComponent<RectTransform>().sizeDelta = new Vector2(400, 800);
        MoveY(transform, -186);
        MoveY(bubbles[0].transform, 186);
        MoveY(text[0].transform, 186);
        MoveY(text[1].transform, 186);
        RemoveOrder();
        if (curFloor == 0)
            ToDoor();
        else
            ToDownStair();
    }
    /* 악수요청 버블 */
    IEnumerator BonusRoutine()
    {
        // While handshakes are allowed the bubble cycles 5 seconds hidden and 7 seconds shown;
        // otherwise it checks again every 5 seconds.
        while (true)
        {
            bubbles[0].SetActive(false);
            yield return new WaitForSeconds(5f);
            if (isBonus)
            {
                bubbles[0].SetActive(true); // 5초가 지나고 악수가 가능한 상태일 때
                yield return new WaitForSeconds(7f); // 7초 동안 표시
            } // 악수가 없을 때 : 버블, 악수요청 사라짐
        }
    }

    /* Onoff Bubble */
    public void ShowOrder()
    {
        // With one item left the single bubble shows bills[0]; otherwise the two-item bubble shows
        // both bills.
        if (orderCnt == 0)
        {
            bubbles[2].gameObject.SetActive(false);
            bubbles[1].gameObject.SetActive(true);
            bubbles[1].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(bills[0].GetValueOrDefault()));
        }
        else // CasePattern::만약.. 이전 손님이 빠지고 뒤에손님이 1개 주문했다면
        { // 세 개 -> 두 개 . . . => anims 0 : 1 => 1 : 2;
            bubbles[2].gameObject.SetActive(true);
            bubbles[2].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(bills[0].GetValueOrDefault()));
            bubbles[2].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(bills[1].GetValueOrDefault()));
        }
    }
    private void PutOrder()
    {
        /* 테이블의 위치를 불러오는 함수 */
        Vector2 tablePos = GetMenuTablePos();
        // A single item goes on the menu point; two items sit 40 units to either side, with the
        // first-served bills[1] on the left. All go into container table[1]+1 "b" on the current
        // floor.
        if (bills[1] == null)
        {
            Transform one = MenuUI.Build(bills[0].GetValueOrDefault());
            menuImg[0] = one;
            MenuSetParent(one, table[1] + 1);
            one.localPosition = tablePos;
        }
        else
        {
            Transform one = MenuUI.Build(bills[1].GetValueOrDefault());
            Transform two = MenuUI.Build(bills[0].GetValueOrDefault());
            menuImg[0] = one; menuImg[1] = two;
            MenuSetParent(one, table[1] + 1);
            MenuSetParent(two, table[1] + 1);
            one.localPosition = new Vector2(tablePos.x - 40, tablePos.y);
            two.localPosition = new Vector2(tablePos.x + 40, tablePos.y);
        }
    }
    public void RemoveOrder()
    {
        // Either slot may be empty when only one item, or nothing, was put out.
        if (menuImg[0] != null)
            Destroy(menuImg[0].gameObject);
        if (menuImg[1] != null)
            Destroy(menuImg[1].gameObject);
    }
    /* 스템 */
    public void StepForward()
    {
        // Moves one queue slot, 150 units, toward the counter, but never past the order position
        // at y = -530.
        if (transform.localPosition.y > orderPos.y)
            transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - 150);
    }
    /* 부모 설정 */
    private void CuSetParent(int table)
    {
        // Containers are found by the number plus "b" under the "Table" child of the current
        // floor; passing false keeps the local position values instead of the world position.
        transform.SetParent(floors[curFloor].Find("Table").Find(table + "b"), false);
    }
    /* 실제 메뉴판으로 */
    private void MenuSetParent(Transform t, int table)
    {
        t.SetParent(floors[curFloor].Find("Table").Find(table + "b"), false);
    }
    /* 테이블 포지션 */
    private Vector2 GetTablePos()
    {
        Vector2 tablePos = floors[table[0]].Find("Table").Find(table[1].ToString()).localPosition;
        // Chair 0 sits 70 units left of the table centre and any other chair 70 right, 190 above
        // it; GetMenuTablePos uses 179 for where items are placed. Both read the seat floor
        // table[0] rather than curFloor.
        if (table[2] != 0)
            return new Vector2(tablePos.x + 70, tablePos.y + 190);
        else
            return new Vector2(tablePos.x - 70, tablePos.y + 190);
    }
    private Vector2 GetMenuTablePos()
    {
        Vector2 tablePos = floors[table[0]].Find("Table").Find(table[1].ToString()).localPosition;
        if (table[2] != 0)
            return new Vector2(tablePos.x + 70, tablePos.y + 179);
        else
            return new Vector2(tablePos.x - 70, tablePos.y + 179);
    }
    /* 악수 */
    public void GetBonus()
    {
        bubbles[0].SetActive(false);
        // Each handshake adds 0.05 friendship plus happiness and berries drawn from the bonus
        // tables, and shows both amounts for 2 seconds.
        int targetHap = UnityEngine.Random.Range(0, 5);
        int targetBerry = UnityEngine.Random.Range(0, 5);
        Friend friend = MyFrdMng.Instance.Value.Get(type);
        friend.AddFriendship(0.05f);
        friend.AddHappiness(happinessBonus[targetHap]);
        InventoryMng.Instance.Value.Add(berryBonus[targetBerry]);
        text[0].text = "행복 +" + happinessBonus[targetHap];
        text[1].text = "베리 +" + berryBonus[targetBerry];
        StartCoroutine(WaitSeconds(2, () => {
            text[0].text = "";
            text[1].text = "";
        }));
    }
    /* 시트 초기화 */
    public void StopAll()
    {
        // Stops only coroutines started by this component, such as the bubble cycle and the table
        // stay.
        StopAllCoroutines();
    }
    /* 스텝 */
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Both entering and leaving another guest's trigger re-sort the draw order.
        if (collision.GetComponent<Customer>() != null) SetOrder(collision);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<Customer>() != null) SetOrder(collision);
    }
    private void SetOrder(Collider2D collision)
    {
        // Only guests sharing one parent container are sorted against each other.
        if (transform.parent != collision.transform.parent) return;
        // GetComponentsInChildren includes the parent and deeper children, so everything without a
        // Customer is removed; list indices then serve directly as sibling indices.
        List<Transform> rest = transform.parent.GetComponentsInChildren<Transform>().ToList();
        rest.RemoveAll((Transform s) => { return s.GetComponent<Customer>() == null; });
        // Walks back from the other guest's place and moves it one sibling earlier past each guest
        // standing lower on screen, stopping at the first one at the same height or higher.
        // Earlier siblings are drawn first, so higher guests end up behind lower ones.
        for (int j = rest.IndexOf(collision.transform) - 1; j >= 0; j--)
        {
            if (j >= collision.transform.parent.childCount) { continue; }
            if (transform.parent != collision.transform.parent) continue;
            if (rest[j].localPosition.y >= collision.transform.localPosition.y) break;
            collision.transform.SetSiblingIndex(j);
        }
    }

    private void MoveY(Transform t, float y)
    {
        t.localPosition = new Vector2(t.localPosition.x, t.localPosition.y + y);
    }
    IEnumerator WaitSeconds(float sec, Action action)
    {
        yield return new WaitForSeconds(sec);
        action();
    }
}
