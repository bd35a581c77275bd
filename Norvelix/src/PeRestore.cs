/*
 * A restore store event that passes itself to the callback's OnRestorePurchase only when that
 * callback implements IRestorePurchaseCallback.
 */
namespace Norvelix
{
    public class PeRestore : PurchasingEvent
    {
        public RestorePurchaseStatus Status { get; set; }

        public override void Execute(IStoreCallback cb)
        {
            IRestorePurchaseCallback callback = cb as IRestorePurchaseCallback;
            if (callback != null)
            {
                callback.OnRestorePurchase(this);
            }
        }
    }
}
