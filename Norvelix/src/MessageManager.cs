/*
 * Keeps a list of observers without duplicates and delivers a message of type T only to those
 * implementing IGenericObserver<T>, in the order they were added.
 */
using System.Collections.Generic; 
namespace Norvelix
{
    public class MessageManager
    {
        private List<IObserver> m_observers = new List<IObserver>();
        public void AddObserver(IObserver observer) {
            if (!m_observers.Contains(observer)) {
                m_observers.Add(observer);
            }
        }

        public bool RemoveObserver(IObserver observer) {
            return m_observers.Remove(observer);
        }

        public void BroadcastMessage<T>(T msg) {
            for (int i = 0; i < m_observers.Count; i++) {
                // Observers of other message types are skipped without error.
                if (m_observers[i] is IGenericObserver<T>) {
                    (m_observers[i] as IGenericObserver<T>).ReceiveMessage(msg);
                }
            }
        }
    }
}
