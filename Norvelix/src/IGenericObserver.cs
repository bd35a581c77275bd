/*
 * Generic observer receiving messages of type T.
 */
namespace Norvelix
{
    public interface IGenericObserver<T>
    {
        void ReceiveMessage(T ev);
    }
}
