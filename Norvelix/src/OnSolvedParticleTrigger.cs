/*
 * Plays one named particle effect when a configured puzzle entity, puzzle generator, or generator
 * inside another puzzle entity reports being solved. It stops that effect when the puzzle entity
 * is about to be hidden. The component is its checker's only solve condition and counts as solved
 * once the particle has played. Each event type is matched against its own id fields, so several
 * triggers can be configured and any of them plays the effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
    public class OnSolvedParticleTrigger : MonoBehaviour, IObserver, IPuzzleSolveCondition, IPuzzleGenerator, IGenericObserver<OnSolvedPuzzleGeneratorEvent>, IGenericObserver<OnSolvedPuzzleEntityEvent>, IGenericObserver<OnSolvedOtherPuzzleGeneratorEvent>, IGenericObserver<WillShowPuzzleEntityEvent>
	{
		public PuzzleGeneratorData m_puzzleGenData;
        public string m_particleId;

		private IPuzzleChecker m_puzzleChecker;
        private ParticleManager m_particleManager;
        /// <summary>
        /// Set only by PlayParticle; SetPuzzleGeneratorData does not restore it from saved data.
        /// </summary>
        private bool m_hasPlayedParticle;

        #region IGenericObserver<OnSolvedEvent>
        #region solved conditions
        public string m_puzzleId;
        public string m_puzzleGeneratorId;

        public string m_otherPuzzleId;
        public string m_otherPuzzleGeneratorId;
        #endregion
        #endregion

		#region IPuzzleSolveCondition interface

		public bool HasSolved()
		{
			return m_hasPlayedParticle;
		}

		public void ForceSolve()
		{
		}
		#endregion

		#region IPuzzleGenerator implementation

		public PuzzleGeneratorData GetPuzzleGeneratorData()
		{
			return m_puzzleGenData; 
		}

		public void SetPuzzleGeneratorData(PuzzleGeneratorData data)
		{
			m_puzzleGenData = data; 
		}

		public void Init(PuzzleEntity puzzleEntity)
		{
			m_puzzleChecker = GetComponent<IPuzzleChecker>();
			m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>() {this});

            m_particleManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<ParticleManager>();
		}

		public void OnDoneInitAll()
		{
		}

		public void UpdatePuzzleGenerator()
		{
			m_puzzleChecker.UpdatePuzzleChecker();
		}

		public bool IsBusy()
		{
            return m_puzzleChecker.IsBusy();
		}
		#endregion

        public void PlayParticle()
        {
            // Can run more than once if several matching events arrive; each call asks the
            // particle manager to play again.
            m_particleManager.PlayParticle(m_particleId);
            m_hasPlayedParticle = true;
        }

        #region IGenericObserver<OnSolvedPuzzleEntityEvent>
        public void ReceiveMessage(OnSolvedPuzzleEntityEvent ev)
        {
            if (ev.m_puzzleId == m_puzzleId)
            {
                PlayParticle();
            }
        }

        public void ReceiveMessage(OnSolvedPuzzleGeneratorEvent ev)
        {
            if (ev.m_puzzleGeneratorId == m_puzzleGeneratorId)
            {
                PlayParticle();
            }
        }

        public void ReceiveMessage(OnSolvedOtherPuzzleGeneratorEvent ev)
        {
            // Both the generator id and its owning puzzle entity id must match, so the same
            // generator id in a different entity is ignored.
            if (ev.m_puzzleGeneratorId == m_otherPuzzleGeneratorId && ev.m_puzzleId == m_otherPuzzleId)
            {
                PlayParticle();
            }
        }

        public void ReceiveMessage(WillShowPuzzleEntityEvent ev)
        {
            // Hiding stops the effect but leaves m_hasPlayedParticle set, so the condition stays
            // solved.
            if (!ev.IsShow)
            {
                m_particleManager.StopParticle(m_particleId);
            }
        }
        #endregion
	}
}
