/*
 * Holds pending bills in arrival order, where consecutive bills from the same customer count as
 * one waiter. Customers push bills when they order, and Pop resolves the front bill after a
 * delivery, telling its customer whether it was right. When the next bill belongs to a customer of
 * another type, that customer's bubble is shown and every waiting customer steps one slot forward.
 */
using System.Collections.Generic;

public class OrderMng : Singleton<OrderMng>
{
    private Queue<Bill> orderQue = new Queue<Bill>();
    public Queue<Bill> Value => orderQue;
    public void Init()
    {
        orderQue.Clear();
    }
    public Bill Front()
    {
        if (orderQue.Count <= 0)
            return null;
        return orderQue.Peek();
    }
    public void Push(Bill bill)
    {
        orderQue.Enqueue(bill);
    }
    public void Pop(bool ok)
    {
        Bill now = orderQue.Dequeue();
        if (ok)
            now.who.OrderGet();
        else
            now.who.WrongOrderGet();
        while (!ok && Front() != null && Front().who == now.who) orderQue.Dequeue();
        Bill next = Front();
        if (next != null)
            if (now.who.type != next.who.type)
            {
                next.who.ShowOrder();
                Customer last = null;
                foreach (Bill bill in orderQue)
                {
                    if (bill.who != last)
                    {
                        last = bill.who;
                        last.StepForward();
                    }
                }
            }
    }
    public int Count()
    {
        return orderQue.Count;
    }
    public int CountWaiter()
    {
        int cnt = 0;
        Customer last = null;
        // Counts runs of bills from the same customer: bills for A, A, B give 2.
        foreach (Bill bill in orderQue)
        {
            if (bill.who != last)
            {
                cnt++;
                last = bill.who;
            }
        }
        return cnt;
    }
    public Queue<Bill> GetOrder()
    {
        return orderQue;
    }
}
