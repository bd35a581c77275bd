namespace Norvelix
{
    /// <summary>
    /// Marker for anything that can be registered for messages; delivery goes through
    /// IGenericObserver.
    /// </summary>
    public interface IObserver
    {
    }
}
