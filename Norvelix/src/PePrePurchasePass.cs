/*
 * Carries an array of store products. Execute passes itself to OnPrePurchasePass only for an
 * IPrePurchaseCallback.
 */
using UnityEngine.Purchasing;

namespace Norvelix
{
    public class PePrePurchasePass : PurchasingEvent
    {
        public Product[] IAPProducts { get; set; }

        public override void Execute(IStoreCallback cb)
        {
            IPrePurchaseCallback callback = cb as IPrePurchaseCallback;
            if (callback != null)
            {
                callback.OnPrePurchasePass(this);
            }
        }
    }
}
