/*
 * Serializable pairing of an inventory id with its incorrect-use notification id.
 */
namespace Norvelix
{
    [System.Serializable]
    public struct ExceptionalNeedInventory
    {
        public string m_inventoryId;
        public string m_incorrectNotifId;
    }
}
