/*
 * Runs a shell-game puzzle in which the cards start face up, then TrySwapCard flips them all face
 * down and starts a shuffle. Update drives that shuffle one swap at a time, and after it the
 * player taps the card they think is the target. Update waits until no card is flipping or moving
 * before it asks SwapCard for the next pair, so flips and swaps never overlap. SwapCard ends the
 * shuffle by clearing IsPlaying and setting m_isReady, and only then does Process accept a tap.
 * Each correct guess moves m_countSequence toward m_maxSequence, which is the value HasSolved
 * compares against.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace Norvelix
{
    public class CardMonteProcessor : UnityEngine.MonoBehaviour, IPuzzleSolveCondition
    {
        public List<CardMonteUnit> m_cardUnits = new List<CardMonteUnit>();
        private SwapController m_swapController = new SwapController();
        /// <summary>
        /// False until a shuffle finishes, so taps made before the first shuffle, or after a guess
        /// has been taken, are ignored.
        /// </summary>
        private bool m_isReady;
        public int m_maxSequence;
        /// <summary>
        /// Compared against m_countSwap after the increment. A value of 5 gives four swaps: counts
        /// 1 to 4 each swap, and the fifth call ends the shuffle.
        /// </summary>
        public int m_maxSwapPerSeq;
        private int m_countSequence;
        private int m_countSwap;

        private IPuzzleChecker m_puzzleChecker;

        public SfxComponent m_sfxCorrect;
        public SfxComponent m_sfxIncorrect;
        public SfxComponent m_sfxSwap;
        public bool IsPlaying { get; private set; }
        public bool HasSolved()
        {
            // Exact equality with the configured number of correct guesses.
            return m_countSequence == m_maxSequence;
        }

        public void ForceSolve()
        {
            for (int i = 0; i < m_cardUnits.Count; ++i)
            {
                // Targets turn face up and every other card turns face down.
                m_cardUnits[i].SetFlip(m_cardUnits[i].IsTarget());
            }
            m_countSequence = m_maxSequence;
        }

        public void Setup(PuzzleEntity puzzleEntity, IPuzzleChecker puzzleChecker)
        {
            IsPlaying = false;
            for (int i = 0; i < m_cardUnits.Count; ++i)
            {
                m_cardUnits[i].Setup(this); 
            }
            m_puzzleChecker = puzzleChecker;

            AudioManager audioManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>();
            if (null != m_sfxCorrect)
            {
                m_sfxCorrect.Setup(audioManager);
            }
            if (null != m_sfxIncorrect)
            {
                m_sfxIncorrect.Setup(audioManager);
            }
            if(null != m_sfxSwap)
            {
                m_sfxSwap.Setup(audioManager);
            }
        }

        public void Process(CardMonteUnit unit)
        {
            // Blocks taps during a shuffle and after a guess until the next shuffle completes, so
            // each shuffle allows one guess.
            if(IsPlaying == true || m_isReady == false)
            {
                return;
            }

            m_isReady = false;
            for (int i = 0; i < m_cardUnits.Count; ++i)
            {
                // Shows where the target ended up, whichever card was tapped.
                m_cardUnits[i].SetFlip(m_cardUnits[i].IsTarget());
            }
            if (unit.IsTarget() == true)
            {
                if (null != m_sfxCorrect)
                {
                    m_sfxCorrect.Play();
                }
                ++m_countSequence;
            }
            else
            {
                // A wrong guess leaves m_countSequence unchanged, and another TrySwapCard is
                // needed before the next guess.
                if (null != m_sfxIncorrect)
                {
                    m_sfxIncorrect.Play();
                }
            }
        }

        private void SwapCard()
        {
            ++m_countSwap;
            // Checked before any cards are chosen, so the call that reaches the limit makes no
            // swap and hands control back to the player.
            if (m_countSwap >= m_maxSwapPerSeq)
            {
                IsPlaying = false;
                m_isReady = true;
                m_countSwap = 0;
                return;
            }
            // Two random card indices, passed to SwapController as one pair to exchange.
            List<int> randomValues = MathExtensions.GetRandomValue(0, m_cardUnits.Count, 2, true);
            var indexA = randomValues[0];
            var indexB = randomValues[1];
            m_swapController.SetSwap(m_cardUnits[indexA], m_cardUnits[indexB]);
            if(null != m_sfxSwap)
            {
                m_sfxSwap.Play();
            }
        }

        public void TrySwapCard()
        {
            // The puzzle checker can refuse the start, and then the cards stay as they are.
            if(false == m_puzzleChecker.CanPlay())
            {
                return;
            }
            for(int i = 0; i < m_cardUnits.Count; ++i)
            {
                m_cardUnits[i].SetFlip(false);
            }
            IsPlaying = true;
        }

        private bool IsAnyCardSwapping()
        {
            for(int i = 0; i < m_cardUnits.Count; ++i)
            {
                if(m_cardUnits[i].IsSwapping())
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsAnyCardFlipping()
        {
            for(int i = 0; i < m_cardUnits.Count; ++i)
            {
                if(m_cardUnits[i].IsFlipping())
                {
                    return true;
                }
            }
            return false;
        }

        private void Update()
        {
            // Flipping is checked as well, so the face-down flip started in TrySwapCard finishes
            // before the first swap.
            if(IsAnyCardFlipping() == false && IsPlaying == true && IsAnyCardSwapping() == false)
            {
                SwapCard();
            }
        }
    }
}
