/*
 * Common shape for store back ends: subclasses override Init and BuyItem, which do nothing here,
 * and report progress by dispatching the event names below while keeping IsConnected current.
 */
using Engine.Database.Items;
using UnityEngine;

public class IAPBase : EventDispatcher
{
    public const string ON_CONNECT_START = "on_connect_start";
    public const string ON_CONNECT_SUCCESS = "on_connect_success";
    public const string ON_CONNECT_FAILED = "on_connect_faild";
    public const string ON_PURCHASE_START = "on_purchase_start";
    public const string ON_PURCHASE_SUCCESS = "on_purchase_success";
    public const string ON_PURCHASE_FAILED = "on_purchase_failed";
    public const string ON_CONSUME_FAILED = "on_consume_failed";
    public const string ON_CONSUME_SUCCESS = "on_consume_success";

    /// <summary>
    /// IosIAPManager sets this once StoreKit reports ready and clears it when its connection timer
    /// runs out.
    /// </summary>
    public bool IsConnected;

    public virtual void Init(ItemCategory items)
    {
    }

    public virtual void BuyItem(string itemId, bool consume = false)
    {
    }
}
