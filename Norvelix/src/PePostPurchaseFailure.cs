/*
 * Carries why a purchase failed. Execute hands it to OnPostPurchaseFailure only when the callback
 * implements IPostPurchaseCallback, and does nothing otherwise.
 */
using UnityEngine.Purchasing;

namespace Norvelix
{
    public class PePostPurchaseFailure : PurchasingEvent
    {
        public PurchaseFailureReason FailureReason { get; set; }

        public override void Execute(IStoreCallback cb)
        {
            IPostPurchaseCallback callback = cb as IPostPurchaseCallback;
            if (callback != null)
            {
                callback.OnPostPurchaseFailure(this);
            }
        }
    }
}
