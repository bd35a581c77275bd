/*
 * Shows a sequence puzzle's progress with animated markers: one per try, one per stage reached and
 * one per batch segment, plus a shared sequence object that plays correct or incorrect feedback.
 * OnInit sizes the marker lists to the given limits and hides the surplus objects. OnPostProcess
 * then runs after each processed tap and drives the markers through named ITransitionable
 * transitions. The try count and segment index are kept between calls, so changes in them decide
 * which markers animate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class SequenceProgressIndicator : MonoBehaviour, IMultiSequentialListener
    {
        public GameObject m_seqObject;
        public List<GameObject> m_triesObjects = new List<GameObject>();
        public List<GameObject> m_segmentObjects = new List<GameObject>();
        public List<GameObject> m_stageObjects = new List<GameObject>();
        private ITransitionable m_seq;
        private uint m_maxTries;
        private int m_curTries;
        private int m_curStage;
        private int m_curSegment;
        private List<ITransitionable> m_tries = new List<ITransitionable>();
        private List<ITransitionable> m_segments = new List<ITransitionable>();
        private List<ITransitionable> m_stages = new List<ITransitionable>();
        /// <summary>
        /// Lights the first count stage markers and dims the rest; count 2 with four markers gives
        /// active, active, inactive, inactive.
        /// </summary>
        private void SetStages(int count) 
        {
            for(int i = 0; i < m_stages.Count; i++) 
            {
                m_stages[i].SetPlay(i < count ? "OnActive" : "OnInactive");
            }
        }
        /// <summary>
        /// Dims the marker of one used try; idx is zero-based, so the first used try dims marker 0.
        /// </summary>
        private void SetTries(int idx) 
        {
            m_tries[idx].SetPlay("OnInactive");
        }
        private void ResetTries() 
        {
            for(int i = 0; i < m_tries.Count; i++) 
            {
                m_tries[i].SetPlay("OnActive");
            }
        }
        public void OnInit(uint maxTries, int maxStage)
        {
            m_maxTries = maxTries;
            // Only the first maxTries objects become try markers; with five objects and maxTries
            // 3, objects 3 and 4 are hidden and m_tries holds three entries.
            for(int i = 0; i < m_triesObjects.Count; i++) 
            {
                if(i < maxTries) 
                {
                    m_tries.Add(m_triesObjects[i].GetComponent<ITransitionable>());
                }
                else 
                {
                    m_triesObjects[i].SetActive(false);
                }
            }
            for(int i = 0; i < m_stageObjects.Count; i++) 
            {
                if(i < maxStage) 
                {
                    m_stages.Add(m_stageObjects[i].GetComponent<ITransitionable>());
                }
                else 
                {
                    m_stageObjects[i].SetActive(false);
                }
            }
            if(null != m_seqObject) 
            {
                m_seq = m_seqObject.GetComponent<ITransitionable>();
            }
            // Segment objects are not limited by any count, so the segment index advances straight
            // through this list.
            for(int i = 0; i < m_segmentObjects.Count; i++) 
            {
                m_segments.Add(m_segmentObjects[i].GetComponent<ITransitionable>());
            }
        }

        public void OnPostProcess(uint curTries, int curStage, SequentialProcessorEvent ev)
        {

            // A higher try count dims the newest used try. A lower one, such as 2 back to 0, sets
            // the stored count to zero and relights every try marker. An equal count changes
            // nothing.
            if(curTries > m_curTries) 
            {
                m_curTries = (int)curTries;
                SetTries(m_curTries - 1);
            }
            else if(curTries < m_curTries) 
            {
                m_curTries = 0;
                ResetTries();
            }
            // Stage markers are refreshed on every call, whether or not the stage changed.
            SetStages(curStage);
            // A running sequence animation is never interrupted, so a result arriving meanwhile
            // shows nothing. Any m_matchResult above -1 counts as correct, except a finished batch
            // without segments, which plays its own animation below.
            if(null != m_seq && !m_seq.IsPlayingAny() && (ev.m_matchResult != 0 || m_segments.Count > 0)) 
            {
                m_seq.SetPlay(ev.m_matchResult > -1 ? "OnCorrect" : "OnIncorrect");
            }
            // A miss that leaves no try used means the tries ran out and the puzzle restarted, so
            // the lit segment goes back to the first.
            if(ev.m_matchResult < 0 && curTries == 0 && m_maxTries > 0 && m_curSegment > 0)
            {
                m_segments[m_curSegment].SetPlay("OnInactive");
                m_curSegment = 0;
                m_segments[m_curSegment].SetPlay("OnActive");
            }
            // After a completed batch that leads to another batch, the lit segment moves one step
            // forward, so m_segments needs an entry for each batch reached.
            if(ev.m_matchResult == 0 && m_segments.Count > 0 && ev.m_canNextBatch) 
            {
                m_segments[m_curSegment].SetPlay("OnInactive");
                m_curSegment++;
                m_segments[m_curSegment].SetPlay("OnActive");
            }
            // This case needs the sequence object to be idle as well; a batch completed while it
            // animates plays nothing.
            if(ev.m_matchResult == 0 && m_segments.Count == 0 && null != m_seq && !m_seq.IsPlayingAny()) 
            {
                m_seq.SetPlay("OnCorrectSegment");
            }
        }
    }
}
