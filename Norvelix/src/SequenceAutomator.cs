/*
 * Plays a sequence of unit indices back to the player. Each index queues the transition
 * m_transitionId on the matching unit, and as the queue shrinks, the sound of the unit whose turn
 * begins is played. Setup has to run first, since it creates the queue manager and the per-unit
 * entries that the indices refer to. CanPlayPuzzle returns false while the manager reports it is
 * playing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Pairs a unit's ITransitionable with its SfxComponent, which is null when the unit has none.
    /// </summary>
    public class SequenceAutoObject
    {
        public ITransitionable m_transitionable;
        public SfxComponent m_sfx;
        public SequenceAutoObject(ITransitionable transitionable, SfxComponent sfx)
        {
            m_transitionable = transitionable;
            m_sfx = sfx;
        }
    }
    public class SequenceAutomator : MonoBehaviour, IPuzzlePlayabilityCondition
    {
        public string m_transitionId;
        private ITransitionManager m_transitionManager;
        public GameObject m_triggerObject;
        private ITransitionable m_trigger;
        /// <summary>
        /// The last seen queue length, compared every frame to spot when a new entry starts.
        /// </summary>
        private int m_numSequence = 0;
        private List<SequenceAutoObject> m_seqAutoObjects = new List<SequenceAutoObject>();
        private List<int> m_curSequence = new List<int>();

        public bool CanPlayPuzzle()
        {
            return false == m_transitionManager.IsPlaying();
        }

        public void AutomateSequence(ReadOnlyCollection<int> sequences)
        {
            if(m_trigger != null)
            {
                m_trigger.SetPlay("OnPlay");
            }

            // Copied so that UpdateAutomator can map the shrinking queue length back to a position
            // in the sequence.
            m_curSequence = new List<int>(sequences);
            for(int i = 0; i < sequences.Count; i++)
            {
                int unitIdx = sequences[i];
                m_transitionManager.AddTransition(m_seqAutoObjects[unitIdx].m_transitionable, m_transitionId);
            }
        }

        public void UpdateAutomator()
        {
            m_transitionManager.UpdateTransitions();
            if(m_transitionManager.CountTransition() != m_numSequence)
            {
                m_numSequence = m_transitionManager.CountTransition();
                if (m_numSequence > 0)
                {
                    // The position is the sequence length minus the remaining count. Example: for
                    // sequence {2,0,1}, as the queue drops through 3, 2 and 1 the positions are 0,
                    // 1 and 2, so units 2, 0 and 1 sound in turn; at 0 nothing plays.
                    int unitIdx = m_curSequence[m_curSequence.Count - m_numSequence];
                    if(null != m_seqAutoObjects[unitIdx].m_sfx)
                    {
                        m_seqAutoObjects[unitIdx].m_sfx.Play();
                    }
                }
            }
        }

        public void Setup(List<SequenceUnit> sequenceUnits, PuzzleEntity puzzleEnt)
        {
            m_transitionManager = new TransitionManagerQueue();
            // Entries follow the order of sequenceUnits, so sequence values are indices into that
            // list.
            for (int i = 0; i < sequenceUnits.Count; i++)
            {
                ITransitionable transitionable = sequenceUnits[i].GetComponent<ITransitionable>();
                SfxComponent sfx = sequenceUnits[i].GetComponent<SfxComponent>();
                if(null != sfx)
                {
                    sfx.Setup(puzzleEnt.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
                }
                m_seqAutoObjects.Add(new SequenceAutoObject(transitionable, sfx));
            }

            if(null != m_triggerObject)
            {
                m_trigger = m_triggerObject.GetComponent<ITransitionable>();
            }
            
        }

        private void Update()
        {
            UpdateAutomator();
        }
    }
}
