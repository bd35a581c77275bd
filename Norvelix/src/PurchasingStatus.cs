/*
 * Purchase attempt outcomes: purchasing, unknown product id, or store not initialized.
 */
namespace Norvelix
{
    public enum PurchasingStatus
    {
        PURCHASING,
        NOT_FOUND_ID,
        NOT_INITIALIZED
    }
}
