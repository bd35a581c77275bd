using System.Collections.Generic;

namespace Norvelix
{
    /// <summary>
    /// A queue of items taken in order, which can be refilled from the items it was given.
    /// </summary>
    public class SequenceController<T>
    {
        private List<T> m_items = new List<T>();
        private Queue<T> m_queue = new Queue<T>();

        public SequenceController()
        {
        }

        public SequenceController(List<T> items)
        {
            AddSequences(items);
        }

        public void ClearAll()
        {
            m_items.Clear();
            m_queue.Clear();
        }

        public void AddSequences(List<T> items)
        {
            m_items.AddRange(items);
            for (int i = 0; i < items.Count; i++)
            {
                m_queue.Enqueue(items[i]);
            }
        }

        /// <summary>
        /// Takes the next item, or default when none is left.
        /// </summary>
        public T DequeueSequence()
        {
            return m_queue.Count > 0 ? m_queue.Dequeue() : default(T);
        }

        public int Count()
        {
            return m_queue.Count;
        }

        public void ResetSequences()
        {
            m_queue = new Queue<T>(m_items);
        }

        /// <summary>
        /// On a match the next item is taken off the queue; on a miss the queue starts over.
        /// </summary>
        public bool IsMatchPeek(T value)
        {
            if (m_queue.Count > 0 && EqualityComparer<T>.Default.Equals(m_queue.Peek(), value))
            {
                m_queue.Dequeue();
                return true;
            }

            ResetSequences();
            return false;
        }
    }
}
