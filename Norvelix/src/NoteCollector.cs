/*
 * Adds a note to the diary when a named puzzle generator or puzzle entity reports being solved, or
 * after a short auto-pick delay. It registers itself as its checker's only solve condition and
 * counts as solved once SetCollectNote has recorded the note through the diary controller. Both
 * routes go through SetCollectNote, which refuses when the checker no longer allows play. Each
 * route then tells the inventory controller that a new diary entry exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class NoteCollector : MonoBehaviour, IObserver, IPuzzleSolveCondition, IPuzzleGenerator, IGenericObserver<OnSolvedPuzzleGeneratorEvent>, IGenericObserver<OnSolvedPuzzleEntityEvent>
	{
		public PuzzleGeneratorData m_puzzleGenData;
		public string m_diaryId;

		private DiaryController m_diaryController;
		private InventoryController m_inventoryController;
		private IPuzzleChecker m_puzzleChecker;
		/// <summary>
		/// Restored from save data in SetPuzzleGeneratorData, then set by SetCollectNote.
		/// </summary>
		private bool m_hasCollected;

		public string m_solvedPuzzleEntId;
		public string m_solvedPuzzleGenId;

        public bool m_isAutoPick;
        private Timer m_timer;

		#region IPuzzleSolveCondition interface

		public bool HasSolved()
		{
            // While the auto-pick delay is still running, the note is reported unsolved even if an
            // event has already collected it.
            if (m_timer != null)
            {
                return false;
            }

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
			m_hasCollected = m_puzzleGenData.m_hasSolved;
		}

		public void Init(PuzzleEntity puzzleEntity)
		{
			IGameStarter gameStarter = puzzleEntity.GetGameStarter();
			m_diaryController = gameStarter.GetController<DiaryController>();
			m_inventoryController = gameStarter.GetController<InventoryController>();

			m_puzzleChecker = GetComponent<IPuzzleChecker>();
			m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>() {this});

            // Auto-pick is armed only for a note that the saved data marks unsolved.
            if (m_isAutoPick && !m_puzzleGenData.m_hasSolved)
            {
                m_timer = new Timer(0.8f);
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
                if (!m_timer.UpdateTimer(Time.deltaTime))
                {
                    SetCollectNote();
                    m_inventoryController.OnAddNewDiary();

                    // Clearing the timer makes this run once and lets HasSolved and IsBusy stop
                    // treating the note as pending.
                    m_timer = null;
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

        #region IGenericObserver<OnSolvedEvent>
        public void ReceiveMessage(OnSolvedPuzzleGeneratorEvent ev)
        {
            // Events for other generator ids are ignored; an empty m_solvedPuzzleGenId matches
            // only an event whose id is also empty.
            if (ev.m_puzzleGeneratorId == m_solvedPuzzleGenId)
            {
                OnCollectNote();
            }
        }

        public void ReceiveMessage(OnSolvedPuzzleEntityEvent ev)
        {
            if (ev.m_puzzleId == m_solvedPuzzleEntId)
            {
                OnCollectNote();
            }
        }
        #endregion

        private bool SetCollectNote()
        {
            if (!m_puzzleChecker.CanPlay())
            {
                Debug.Log("note has been collected");
                return false;
            }

            m_hasCollected = true;
            m_diaryController.AddDiary(m_diaryId);
            return true;
        }

		public void OnCollectNote()
        {
            if (SetCollectNote())
            {
                m_inventoryController.OnAddNewDiary();
            }
		}
	}
}
