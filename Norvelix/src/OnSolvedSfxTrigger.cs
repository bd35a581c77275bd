/*
 * Plays a set of sound components while a puzzle is unsolved and stops them when a configured
 * puzzle entity, puzzle generator, or generator in another entity reports being solved. The
 * component is its checker's only solve condition, which becomes true at the moment the sounds are
 * stopped. Init hands each sound component the audio manager before starting them. It starts them
 * only when the saved data says the puzzle is unsolved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class OnSolvedSfxTrigger : MonoBehaviour, IObserver, IPuzzleSolveCondition, IPuzzleGenerator, IGenericObserver<OnSolvedPuzzleGeneratorEvent>, IGenericObserver<OnSolvedPuzzleEntityEvent>, IGenericObserver<OnSolvedOtherPuzzleGeneratorEvent>
	{
		public PuzzleGeneratorData m_puzzleGenData;
        public List<SfxComponent> m_sfxs = new List<SfxComponent>();

		private IPuzzleChecker m_puzzleChecker;
		private AudioManager m_audioManager;
        /// <summary>
        /// Despite the name, this becomes true when a matching event stops the sound, not when it
        /// is played.
        /// </summary>
        private bool m_hasPlayedSound;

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
			return m_hasPlayedSound;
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

			m_audioManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>();

            // setup component audio manager
            for (int i = 0; i < m_sfxs.Count; ++i)
            {
                // Must run before PlaySound below, which plays each component.
                m_sfxs[i].Setup(m_audioManager);
            }

            // play sfx while not solved yet
            if (!m_puzzleGenData.m_hasSolved)
            {
                PlaySound();
            }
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

        public void PlaySound()
        {
            for (int i = 0; i < m_sfxs.Count; ++i)
            {
                m_sfxs[i].Play();
            }
        }

        public void StopSound()
        {
            for (int i = 0; i < m_sfxs.Count; ++i)
            {
                m_sfxs[i].Stop();
            }
        }

        #region IGenericObserver<OnSolvedTriggerEvent>
        public void ReceiveMessage(OnSolvedPuzzleEntityEvent ev)
        {
            if (ev.m_puzzleId == m_puzzleId)
            {
                // Marked before stopping, so the condition is solved even if the list of sounds is
                // empty.
                m_hasPlayedSound = true;
                StopSound();
            }
        }

        public void ReceiveMessage(OnSolvedPuzzleGeneratorEvent ev)
        {
            if (ev.m_puzzleGeneratorId == m_puzzleGeneratorId)
            {
                m_hasPlayedSound = true;
                StopSound();
            }
        }

        public void ReceiveMessage(OnSolvedOtherPuzzleGeneratorEvent ev)
        {
            // Requires both the generator id and its puzzle entity id to match.
            if (ev.m_puzzleGeneratorId == m_otherPuzzleGeneratorId && ev.m_puzzleId == m_otherPuzzleId)
            {
                m_hasPlayedSound = true;
                StopSound();
            }
        }
        #endregion
	}
}
