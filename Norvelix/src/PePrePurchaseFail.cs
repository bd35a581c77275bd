/*
 * Carries an initialization failure reason. Execute reports it through OnPrePurchaseFail only when
 * the callback implements IPrePurchaseCallback.
 */
using UnityEngine.Purchasing;

namespace Norvelix
{
    public class PePrePurchaseFail : PurchasingEvent
    {
        public InitializationFailureReason InitFailReason { get; set; }

        public override void Execute(IStoreCallback cb)
        {
            IPrePurchaseCallback callback = cb as IPrePurchaseCallback;
            if (callback != null)
            {
                callback.OnPrePurchaseFail(this);
            }
        }
    }
}
