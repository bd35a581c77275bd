/*
 * Store adapter that buys a product id or restores purchases.
 */
namespace Norvelix
{
    public interface IStoreAdapter
    {
        void MakePurchase(string productId);

        void RestorePurchases();
    }
}
