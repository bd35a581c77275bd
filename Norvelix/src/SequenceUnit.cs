/*
 * Defines the event a sequential processor reports after each tap, and a tappable unit that sends
 * its index to that processor. When the processor accepts the tap, the unit plays its tap
 * animation and sound. Setup must run first, because it stores the processor and index and
 * registers the tap handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Norvelix
{
    /// <summary>
    /// m_matchResult carries the batch-matching result, where 0 marks a completed batch;
    /// m_canNextBatch says whether another batch followed it.
    /// </summary>
    public struct SequentialProcessorEvent 
    {
        public int m_matchResult;
        public bool m_canNextBatch;
        public SequentialProcessorEvent(int matchResult, bool canNextBatch) 
        {
            m_matchResult = matchResult;
            m_canNextBatch = canNextBatch;
        }
    }
    public class SequenceUnit : MonoBehaviour, ISequencePuzzleUnit 
    {
        public SfxComponent m_sfxComponent;
        private ITransitionable m_transitionable;
        private TapController m_tapController;
        private ISequentialProcessor m_sequentialProcessor;
        private int m_index;
        public void Setup(ISequentialProcessor seqProcessor, int index, PuzzleEntity puzzleEntity) 
        {
            m_index = index;
            m_sequentialProcessor = seqProcessor;
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
            m_transitionable = GetComponent<ITransitionable>();
            if(null != m_sfxComponent) 
            {
                m_sfxComponent.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
            }
        }
        public void PlaySequence() 
        {
            if(null != m_transitionable) 
            {
                // A tap animation that is still running is not restarted; OnTap still plays the
                // sound afterwards.
                if(m_transitionable.IsPlayingAny()) 
                {
                    return;
                }
                m_transitionable.SetPlay("OnTap");
            }
        }
        private void OnTap(BaseEventData baseEvent) 
        {
            // Process returns false while the puzzle cannot be played, and the unit then plays
            // neither animation nor sound.
            if(m_sequentialProcessor.Process(this)) 
            {
                PlaySequence();
                if(null != m_sfxComponent) 
                {
                    m_sfxComponent.Play();
                }
            }
        }
        public int GetIndex() 
        {
            return m_index;
        }

    }
}
