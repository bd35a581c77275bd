namespace Norvelix
{
    /// <summary>
    /// Base of every store callback interface; a PurchasingEvent picks the one it needs.
    /// </summary>
    public interface IStoreCallback
    {
    }
}
