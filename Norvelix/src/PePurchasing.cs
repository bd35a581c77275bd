/*
 * A purchasing store event that passes itself to the callback's OnPurchasing only when that
 * callback implements IPurchasingCallback.
 */
namespace Norvelix
{
    public class PePurchasing : PurchasingEvent
    {
        public PurchasingStatus Status { get; set; }

        public override void Execute(IStoreCallback cb)
        {
            IPurchasingCallback callback = cb as IPurchasingCallback;
            if (callback != null)
            {
                callback.OnPurchasing(this);
            }
        }
    }
}
