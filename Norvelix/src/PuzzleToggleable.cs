/*
 * A puzzle of tappable toggle units where at most one unit stays selected. Init wires the
 * listeners and units into a ToggleController and hands the units to the checker as solve
 * conditions. Each tap goes from ToggleUnit to Process, which toggles that unit only while the
 * checker allows play.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleToggleable : MonoBehaviour, IPuzzleGenerator
    {
        private IPuzzleChecker m_puzzleChecker;
        public PuzzleGeneratorData m_puzzleGeneratorData;
        public List<ToggleUnit> m_toggleUnits = new List<ToggleUnit> ();
        private ToggleController m_toggleController;
        [Tooltip("objects with an IToggleListener that hear every toggle")]
        public List<GameObject> m_listenerObjects = new List<GameObject> ();
		public SfxComponent m_sfxToggle;

		#region IPuzzleGenerator implementation
        
        public PuzzleGeneratorData GetPuzzleGeneratorData ()
        {
            return m_puzzleGeneratorData;
        }

        public void SetPuzzleGeneratorData (PuzzleGeneratorData data) 
        {
            m_puzzleGeneratorData = data;
        }

        public void Init (PuzzleEntity puzzleEntity)
        {
            m_toggleController = new ToggleController ();
            // Every listed object must carry an IToggleListener.
            for (int i = 0; i < m_listenerObjects.Count; i++) {
                IToggleListener listener = m_listenerObjects [i].GetComponent<IToggleListener> ();
                listener.SetupToggleListener ();
                m_toggleController.AddToggleListener (listener);
            }
            // When no units are assigned, every ToggleUnit in the children is used.
            if (m_toggleUnits.Count == 0) {
                m_toggleUnits = new List<ToggleUnit> (GetComponentsInChildren<ToggleUnit> ());
            }

            List<IPuzzleSolveCondition> solveConditions = new List<IPuzzleSolveCondition> ();
            // Each unit is set up before it goes to the checker, so its logic exists when
            // conditions are checked.
            for (int i = 0; i < m_toggleUnits.Count; i++) {
                m_toggleUnits [i].Setup (this);
                solveConditions.Add (m_toggleUnits [i]);
            }          

            m_puzzleChecker = GetComponent<IPuzzleChecker> ();
            m_puzzleChecker.Setup (puzzleEntity, this, solveConditions);

            if (null != m_sfxToggle) {
				m_sfxToggle.Setup (puzzleEntity.GetGameStarter ().GetGameEngine ().GetSystem<AudioManager> ());
			}

        }

        public void OnDoneInitAll ()
        {
        }

        public void UpdatePuzzleGenerator ()
        {
            m_puzzleChecker.UpdatePuzzleChecker ();
        }

		public bool IsBusy ()
		{
			return m_puzzleChecker.IsBusy ();
		}

		#endregion

        public bool Process (ToggleUnit unit)
        {
            if (!m_puzzleChecker.CanPlay ()) {
                return false;
            }

            // Exclusive mode also toggles back the previously tapped unit. Example: tap A, and A
            // is on. Tap B, and A goes off and B goes on. Tap B again, and B goes off. The return
            // value is not used.
            m_toggleController.AddToggleable (unit, true);

			if (null != m_sfxToggle) {
				m_sfxToggle.Play ();
			}


            return true;
        }
    }
}
