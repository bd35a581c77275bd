/*
 * Purchase callback interfaces. Each one extends IStoreCallback, the type that LAStoreManager
 * passes to StoreManager.AddStoreCallback, and LAStoreManager implements the post-purchase and
 * restore interfaces.
 */
namespace Norvelix
{
    public interface IPurchasingCallback : IStoreCallback
    {
        void OnPurchasing(PePurchasing pe);
    }

    public interface IPrePurchaseCallback : IStoreCallback
    {
        void OnPrePurchasePass(PePrePurchasePass pe);
        void OnPrePurchaseFail(PePrePurchaseFail pe);
    }

    public interface IPostPurchaseCallback : IStoreCallback
    {
        void OnPostPurchaseSuccess(PePostPurchaseSuccess pe);

        void OnPostPurchaseFailure(PePostPurchaseFailure pe);
    }

    public interface IRestorePurchaseCallback : IStoreCallback
    {
        void OnRestorePurchase(PeRestore pe);
    }
}
