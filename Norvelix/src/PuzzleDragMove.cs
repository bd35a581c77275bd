/*
 * Drives a puzzle of draggable pieces. Init sets up each piece with this generator and the game
 * engine, registers the pieces as solve conditions with the required checker, and prepares the
 * drag sound. Each update runs the checker, and once it reports solved every piece is locked in
 * place. Pieces call OnDrag on drag start to play the sound.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class PuzzleDragMove : MonoBehaviour, IPuzzleGenerator
	{
		public PuzzleGeneratorData m_puzzleGeneratorData;

		public List<DragMoveUnit> m_dragUnits = new List<DragMoveUnit>();

		private IPuzzleChecker m_puzzleChecker;

		public SfxComponent m_dragSfx;

		public PuzzleGeneratorData GetPuzzleGeneratorData()
		{
			return m_puzzleGeneratorData;
		}

		public void SetPuzzleGeneratorData(PuzzleGeneratorData data)
		{
			m_puzzleGeneratorData = data;
		}

		public void Init(PuzzleEntity puzzleEntity) 
		{
			List<IPuzzleSolveCondition> solveConditions = new List<IPuzzleSolveCondition>();
			for (int i = 0; i < m_dragUnits.Count; i++)
			{
				m_dragUnits[i].Setup(this, puzzleEntity.GetGameStarter().GetGameEngine()); 
				solveConditions.Add(m_dragUnits[i]);
			}

			m_puzzleChecker = GetComponent<IPuzzleChecker>();
			m_puzzleChecker.Setup(puzzleEntity, this, solveConditions);

			if (null != m_dragSfx)
			{
				m_dragSfx.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
			}
		}

		public void OnDoneInitAll()
		{

		}

		public void UpdatePuzzleGenerator() 
		{
			m_puzzleChecker.UpdatePuzzleChecker();

			if (m_puzzleChecker.HasSolved())
			{
				for (int i = 0; i < m_dragUnits.Count; i++)
				{
					m_dragUnits[i].SetLocked(true); 
				}
			}
		}

		public bool IsBusy()
		{
			return m_puzzleChecker.IsBusy();
		}

		public void OnDrag()
		{
			if (null != m_dragSfx)
			{
				m_dragSfx.Play();
			}
		}

		public bool CanDrag()
		{
			// Dragging counts only after dependency puzzles are solved and while this puzzle is
			// not yet marked solved.
			return m_puzzleChecker.HasDependenciesSolved() && !m_puzzleGeneratorData.m_hasSolved;
		}
	}
}
