/*
 * Base for shop purchase tasks: stores the shop, offers empty StartTask and UnInit hooks, and
 * FireEndEvent raises OnTaskEnded when it is set.
 */
using System;

public class BasePurchaseTask
{
    public enum TypeOfTask { Buy, Restore }

    protected UIShop shop;

    public Action OnTaskEnded;

    public BasePurchaseTask(UIShop shop)
    {
        this.shop = shop;
    }

    public virtual void StartTask()
    {

    }

    public virtual void UnInit()
    {

    }

    public void FireEndEvent()
    {
        if (OnTaskEnded != null)
            OnTaskEnded();
    }


}
