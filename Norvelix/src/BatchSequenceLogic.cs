/*
 * Keeps an ordered list of batches of integer values and a current batch index, and feeds the
 * current batch into a SequenceController<int> that input values are matched against. Batches
 * added with a positive m_maxSequences are randomized when added and again after each miss, while
 * batches added from a plain list keep their values. Callers queue the current batch before
 * matching, step with SetNextBatch and queue again, and RestartBatch returns to the first batch.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Norvelix
{
    [System.Serializable]
    public class BatchSequenceData
    {
        /// <summary>
        /// Current values of the batch; ShuffleBatch swaps in a new list rather than editing this
        /// one.
        /// </summary>
        public List<int> m_values;
        public int m_maxValue;
        public int m_maxSequences;
        // Set at the first shuffle: the number of units the batch started with.
        [System.NonSerialized] public int m_unitCount;

        public BatchSequenceData(int maxSequences)
        {
            m_values = new List<int>();
            m_maxSequences = maxSequences;
            // -1 keeps the m_maxValue branch of ShuffleBatch switched off.
            m_maxValue = -1;
        }
        public BatchSequenceData(List<int> values)
        {
            m_values = values;
            m_maxSequences = -1;
            m_maxValue = -1;
        }

        public BatchSequenceData(List<int> values, int maxSequences)
        {
            m_values = values;
            m_maxSequences = maxSequences;
            m_maxValue = -1;
        }
    }
    public class BatchSequenceLogic
    {
        private SequenceController<int> m_sequenceController;
        private List<BatchSequenceData> m_batches;
        private int m_currentBatchIndex;
        private bool m_shouldMatchAnyInBatch;

        public BatchSequenceLogic()
        {
            m_sequenceController = new SequenceController<int>();
            m_batches = new List<BatchSequenceData>();
            m_currentBatchIndex = 0;
        }

        /// <summary>
        /// Stored with m_maxSequences -1 and not shuffled, so ShuffleBatch never replaces these
        /// values.
        /// </summary>
        public void AddBatch(List<int> batchValues)
        {
            m_batches.Add(new BatchSequenceData(batchValues));
        }

        public void AddBatch(int maxSequences)
        {
            // The list starts empty, so the first shuffle sets m_unitCount to 0 and Random.Next(0)
            // returns 0 for every slot. A later shuffle finds m_unitCount still 0 and takes it
            // from the new list. Example with 4: first values {0,0,0,0}, then four draws each in
            // 0..3.
            AddBatch(new BatchSequenceData(maxSequences));
        }

        public void AddBatch(BatchSequenceData sequenceData)
        {
            // Shuffled before it is stored, so the batch already holds its randomized values when
            // it is first queued.
            ShuffleBatch(sequenceData);
            m_batches.Add(sequenceData);
        }

        /// <summary>
        /// With m_maxSequences above 0, replaces values with that many random indices below the
        /// count the batch started with, so the length may change. Values come from 0..m_maxValue
        /// when that is set.
        /// </summary>
        private void ShuffleBatch(BatchSequenceData sequenceData)
        {
            // Batches without a positive sequence limit keep their given values.
            if(sequenceData.m_maxSequences <= 0) { return; }

            System.Random rnd = new System.Random();
            // m_unitCount is read from the list only while it is 0, so later shuffles keep drawing
            // below the starting count even though the list now has m_maxSequences entries.
            // Example: values {5,2,7} with m_maxSequences 4 gives m_unitCount 3 and a new list of
            // 4 entries each in 0..2, such as {1,0,2,2}.
            if (sequenceData.m_unitCount == 0) { sequenceData.m_unitCount = sequenceData.m_values.Count; }
            int listLen = sequenceData.m_unitCount;
            // A fresh list is built, so read-only views handed out earlier keep showing the old
            // values.
            sequenceData.m_values = new List<int>();
            for (int i = 0; i < sequenceData.m_maxSequences; i++)
            {
                int index = rnd.Next(listLen);
                if (sequenceData.m_maxValue > -1)
                {
                    // When m_maxValue is set, the draw from rnd is discarded and this value is
                    // used instead.
                    index = MathExtensions.GetRandomValue(0, sequenceData.m_maxValue, 1, false)[0];
                }
                sequenceData.m_values.Add(index);
            }
        }

        public ReadOnlyCollection<int> GetCurrentBatchSequences()
        {
            // Wraps the current list instance; a later shuffle replaces that list, so this view
            // does not see the new values.
            return m_batches[m_currentBatchIndex].m_values.AsReadOnly();
        }

        public void QueueCurrentBatch()
        {
            BatchSequenceData data = m_batches[m_currentBatchIndex];
            // Clearing first drops anything left over from the previous batch or from a partly
            // matched run.
            m_sequenceController.ClearAll();
            m_sequenceController.AddSequences(data.m_values);
        }

        public void ShuffleCurrentBatch()
        {
            ShuffleBatch(m_batches[m_currentBatchIndex]);
        }

        public bool SetNextBatch()
        {
            // At the last batch the index is left unchanged and false is returned. On true, the
            // caller still has to call QueueCurrentBatch.
            if(m_currentBatchIndex + 1 >= m_batches.Count) 
            {
                return false;
            }
            m_currentBatchIndex++;
            return true;
        }

        public int GetCurrentBatchIndex()
        {
            return m_currentBatchIndex;
        }

        public int MatchCurrentBatchSequence(int sequence)
        {

            // In this mode order is ignored: any value in the batch counts as a hit and dequeues
            // one entry. A miss resets the controller's sequences without reshuffling.
            if (m_shouldMatchAnyInBatch)
            {
                BatchSequenceData batch = m_batches[m_currentBatchIndex];
                if (batch.m_values.Contains(sequence))
                {
                    m_sequenceController.DequeueSequence();
                    return m_sequenceController.Count();
                }
                m_sequenceController.ResetSequences();
                return -1;
            }

            // A miss reshuffles the current batch and queues it, so a retry faces new values.
            if(m_sequenceController.IsMatchPeek(sequence) == false)
            {
                ShuffleCurrentBatch();
                QueueCurrentBatch();
                return -1;
            }

            // On a hit the controller's count is returned, and -1 above marks a miss, so the two
            // results never overlap.
            return m_sequenceController.Count();
        }

        public void RestartBatch()
        {
            // Goes back to the first batch and queues it as it stands, without reshuffling.
            m_currentBatchIndex = 0;
            QueueCurrentBatch();
        }
    }
}
