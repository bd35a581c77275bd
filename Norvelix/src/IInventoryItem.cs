namespace Norvelix
{
    /// <summary>
    /// Marker for anything that takes a slot in the inventory bar.
    /// </summary>
    public interface IInventoryItem
    {
    }
}
