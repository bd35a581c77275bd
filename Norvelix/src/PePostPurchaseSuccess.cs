/*
 * Carries the bought product and a purchase id. Execute delivers them to OnPostPurchaseSuccess
 * only for an IPostPurchaseCallback; any other callback is ignored.
 */
using UnityEngine.Purchasing;

namespace Norvelix
{
    public class PePostPurchaseSuccess : PurchasingEvent
    {
        public Product IAPProduct { get; set; }
        public string PurchaseId { get; set; }

        public override void Execute(IStoreCallback cb)
        {
            IPostPurchaseCallback callback = cb as IPostPurchaseCallback;
            if (callback != null)
            {
                callback.OnPostPurchaseSuccess(this);
            }
        }
    }
}
