/*
 * Shows puzzle progress with three sets of markers: tries icons, segment markers and segment
 * progress markers, each driven through an ITransitionable. OnInitProgress hides the markers
 * beyond the given limits and collects the rest. Each OnProgress event then refreshes the tries
 * icons, reactivates the segments when a new segment begins, and lights at most one more progress
 * marker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class PuzzleProgressIndicator : MonoBehaviour, IPuzzleProgressListener
    {
        /// <summary>
        /// Counts the progress markers lit so far; it never decreases.
        /// </summary>
        private int m_curSegment = 0;
        public List<GameObject> m_triesObjects = new List<GameObject>();
        private List<ITransitionable> m_tries = new List<ITransitionable>();
        public List<GameObject> m_segmentProgressObjs = new List<GameObject>();
        private List<ITransitionable> m_segmentProgresses = new List<ITransitionable>();
        public List<GameObject> m_segmentObjects = new List<GameObject>();
        private List<ITransitionable> m_segments = new List<ITransitionable>();
        public List<GameObject> m_stageObjects = new List<GameObject>();
        private List<ITransitionable> m_stages = new List<ITransitionable>();

        public void OnInitProgress(int maxStage, int maxTries)
        {
            // Icons past maxTries are hidden and left out of m_tries, so m_tries.Count is the
            // smaller of the icon count and maxTries.
            for (int i = 0; i < m_triesObjects.Count; i++)
            {
                if (i < maxTries)
                {
                    m_tries.Add(m_triesObjects[i].GetComponent<ITransitionable>());
                }
                else
                {
                    m_triesObjects[i].SetActive(false);
                }
            }

            for (int i = 0; i < m_segmentProgressObjs.Count; i++)
            {
                ITransitionable t = m_segmentProgressObjs[i].GetComponent<ITransitionable>();
                if(t != null)
                {
                    m_segmentProgresses.Add(t);
                }
                // All progress markers start hidden; those with an ITransitionable are kept for
                // HandleSegmentProgression.
                m_segmentProgressObjs[i].SetActive(false);
            }

            for (int i = 0; i < m_segmentObjects.Count; i++)
            {
                ITransitionable t = m_segmentObjects[i].GetComponent<ITransitionable>();
                if (t != null)
                {
                    m_segments.Add(t);
                }
            }

            for (int i = 0; i < m_stageObjects.Count; i++)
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
            
        }

        public void OnProgress(PuzzleProgressEvent ev)
        {
            if(ev.m_isLastStage == false) { 
                // Example with 3 icons: 2 tries left turns icon 2 off and 0 left turns icon 0 off,
                // while 3 or more turn all of them back on. With no icons, this branch loops over
                // nothing.
                if (ev.m_triesLeft >= m_tries.Count)
                {
                    for (int i = 0; i < m_tries.Count; i++)
                    {
                        m_tries[i].SetPlay("OnActive");
                    }
                }
                else
                {
                    m_tries[ev.m_triesLeft].SetPlay("OnInactive");
                }
            }

            if (ev.m_isLastStage == false && ev.m_shouldNextSegment)
            {
                for (int i = 0; i < m_segments.Count; i++)
                {
                    m_segments[i].SetPlay("OnActive");
                }
            }
            HandleSegmentProgression(ev);
        }

        private void HandleSegmentProgression(PuzzleProgressEvent ev)
        {
            // Lights one marker per event even when the event's segment has jumped further ahead,
            // and stops once the markers run out.
            if (ev.m_curSegment > m_curSegment && m_segmentProgresses.Count > m_curSegment)
            {
                m_segmentProgresses[m_curSegment].SetPlay("OnActive");
                m_curSegment++;
            }
        }
    }
}
