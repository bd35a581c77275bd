/*
 * Collects one diary page as a puzzle whose only solve condition is itself: it counts as solved
 * once SetCollectDiary records the page through the diary controller. Collecting happens in
 * OnCollectDiary, called from outside or fired by the auto-pick timer that Init starts for an
 * unsolved diary. A successful collect hides the HUD, inventory and particle camera and starts a
 * second timer that plays a page-turn sound. OnHide later undoes the hiding and deactivates the
 * object, but only once IsBusy is false. The timed work runs in UpdatePuzzleGenerator, which the
 * owning puzzle entity calls each update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class DiaryCollector : MonoBehaviour, IPuzzleSolveCondition, IPuzzleGenerator
	{
		public PuzzleGeneratorData m_puzzleGenData;
		public string m_diaryId;
        public string m_textId;
        public Text m_text;

		private DiaryController m_diaryController;
		private InventoryController m_inventoryController;
		private IPuzzleChecker m_puzzleChecker;
		/// <summary>
		/// Mirrors the saved solved flag from SetPuzzleGeneratorData and is what HasSolved reports
		/// to the checker.
		/// </summary>
		private bool m_hasCollected;

        public bool m_isAutoPick;
        /// <summary>
        /// Non-null only between Init and the moment auto-pick fires; while it is set, IsBusy
        /// reports true.
        /// </summary>
        private Timer m_timer;

        private AudioManager m_audioManager;
        /// <summary>
        /// Started by a successful collect; unlike m_timer it does not make IsBusy true.
        /// </summary>
        private Timer m_audioTimer;

        private CameraManager m_cameraManager;

		#region IPuzzleSolveCondition interface

		public bool HasSolved()
		{
			return m_hasCollected;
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
			// Restores the collected state from save data, so a reloaded diary reports solved
			// without being collected again.
			m_hasCollected = m_puzzleGenData.m_hasSolved;
		}

		public void Init(PuzzleEntity puzzleEntity)
		{
			IGameStarter gameStarter = puzzleEntity.GetGameStarter();
			m_diaryController = gameStarter.GetController<DiaryController>();
			m_inventoryController = gameStarter.GetController<InventoryController>();
            LocalizationManager localizationManager = gameStarter.GetGameEngine().GetSystem<LocalizationManager>();
            m_text.text = localizationManager.GetLocalizedText(m_textId);

            m_audioManager = gameStarter.GetGameEngine().GetSystem<AudioManager>();

            m_cameraManager = gameStarter.GetGameEngine().GetSystem<CameraManager>();

			m_puzzleChecker = GetComponent<IPuzzleChecker>();
			m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>() {this});

            // Auto-pick is armed only when the saved data is unsolved, so a diary collected in an
            // earlier session is not added again.
            if (m_isAutoPick && !m_puzzleGenData.m_hasSolved)
            {
                m_timer = new Timer(1f);
            }
		}

		public void OnDoneInitAll()
		{
		}

		public void UpdatePuzzleGenerator()
		{
			m_puzzleChecker.UpdatePuzzleChecker();

            if (m_timer != null)
            {
                // Clearing the timer right after makes OnCollectDiary fire only once per Init.
                if (!m_timer.UpdateTimer(Time.deltaTime))
                {
                    OnCollectDiary();
                    m_timer = null;
                }
            }

            if (m_audioTimer != null)
            {
                if (!m_audioTimer.UpdateTimer(Time.deltaTime))
                {
                    m_audioManager.GetSfxManager().PlaySound(new SfxData("page_turn"));
                    m_audioTimer = null;
                }
            }
 		}

		public bool IsBusy()
		{
            if (m_timer != null)
            {
                return true;
            }
            return m_puzzleChecker.IsBusy();
		}
		#endregion

        private bool SetCollectDiary()
        {
            // When the checker refuses play, nothing is recorded and false is returned, so
            // OnCollectDiary leaves the HUD as it is.
            if (!m_puzzleChecker.CanPlay())
            {
                Debug.Log("diary has been collected");
                return false;
            }

            m_hasCollected = true;
            m_diaryController.AddNoteDiary(m_diaryId);

            m_audioTimer = new Timer(2f);
            return true;
        }

		public void OnCollectDiary()
        {
            if (SetCollectDiary())
            {
                m_inventoryController.ShowHud(false);
                m_inventoryController.ShowInventory(false);
                m_cameraManager.ShowParticleCamera(false);
            }
		}

        public void OnHide()
        {
            // While the auto-pick timer is pending or the checker is busy, this returns early and
            // leaves the HUD hidden and the object active, so the caller must call OnHide again
            // later.
            if (IsBusy())
            {
                return;
            }

            gameObject.SetActive(false);

            m_inventoryController.OnAddNewDiary();
            m_inventoryController.ShowHud(true);

            m_cameraManager.ShowParticleCamera(true);
        }
	}
}
