namespace Norvelix
{
    /// <summary>
    /// A store event; each subclass calls its method on the callbacks that implement its interface.
    /// </summary>
    public abstract class PurchasingEvent
    {
        public abstract void Execute(IStoreCallback cb);
    }
}
