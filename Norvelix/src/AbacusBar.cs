using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// One bar of the abacus. Tapping a bead pushes it, with the beads beside it, to the counted
    /// end or back, as on a real abacus. Solved while m_targetCount beads are counted. The bar sits
    /// under the PuzzleAbacus object, whose checker decides whether taps are taken.
    /// </summary>
    public class AbacusBar : MonoBehaviour, IPuzzleSolveCondition
    {
        [Tooltip("beads in order, the first one nearest the counted end")]
        public List<RectTransform> m_beads = new List<RectTransform>();
        [Tooltip("how far a counted bead sits from its resting place")]
        public Vector2 m_countedOffset;
        public int m_targetCount;

        private List<Vector2> m_restPositions = new List<Vector2>();
        private int m_countedBeads;

        public void Setup(PuzzleEntity puzzleEntity)
        {
            for (int i = 0; i < m_beads.Count; i++)
            {
                int beadIdx = i;
                m_restPositions.Add(m_beads[i].anchoredPosition);
                new TapController(m_beads[i].gameObject).AddTapEvent(e => OnTapBead(beadIdx));
            }
        }

        /// <summary>
        /// A counted bead goes back with the counted beads beyond it; a resting bead is counted
        /// with the resting beads before it.
        /// </summary>
        void OnTapBead(int beadIdx)
        {
            if (!GetComponentInParent<IPuzzleChecker>().CanPlay())
            {
                return;
            }

            SetCountedBeads(beadIdx < m_countedBeads ? beadIdx : beadIdx + 1);
        }

        void SetCountedBeads(int count)
        {
            m_countedBeads = count;
            for (int i = 0; i < m_beads.Count; i++)
            {
                m_beads[i].anchoredPosition = i < m_countedBeads ? m_restPositions[i] + m_countedOffset : m_restPositions[i];
            }
        }

        public bool HasSolved()
        {
            return m_countedBeads == m_targetCount;
        }

        public void ForceSolve()
        {
            SetCountedBeads(m_targetCount);
        }
    }
}
