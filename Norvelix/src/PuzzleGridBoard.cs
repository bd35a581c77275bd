/*
 * Runs a path-drawing grid puzzle: the player taps a piece, then an adjacent empty cell, and the
 * two swap, extending that piece's coloured path. Init assigns rows and columns in row-major
 * order, keeps non-empty units as player pieces, and registers all units as solve conditions.
 * Process holds the tap selection in a toggle controller and swaps once two units are selected.
 * RenderLine then redraws every path. Reset sends unsolved pieces back to their start cells.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class PuzzleGridBoard : MonoBehaviour, IPuzzleGenerator
	{
		public PuzzleGeneratorData m_puzzleGeneratorData;
		public GridBoardLineContainer m_lineContainer;

		public int m_gridRow;
		public int m_gridCol;
		public GameObject m_boardUnitParent;

		public List<GridBoardUnit> m_boardUnits = new List<GridBoardUnit>();
		private List<GridBoardUnit> m_playerUnits = new List<GridBoardUnit>();

        private IPuzzleChecker m_puzzleChecker;

        private SwapController m_swapController = new SwapController();
        private ToggleController m_toggleController = new ToggleController();

		public SfxComponent m_sfxMovePiece;
        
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
			if (m_boardUnits.Count == 0)
			{
				m_boardUnits = new List<GridBoardUnit>(m_boardUnitParent.GetComponentsInChildren<GridBoardUnit>());
			}

			List<IPuzzleSolveCondition> solveConditions = new List<IPuzzleSolveCondition>();
			int index = 0;
			// Units are taken in list order, row by row: with 3 columns, index 4 becomes row 1,
			// column 1. The list needs at least m_gridRow times m_gridCol units.
			for (int r = 0; r < m_gridRow; r++)
			{
				for (int c = 0; c < m_gridCol; c++)
				{
					m_boardUnits[index].Setup(r, c, this);
					IPuzzleSolveCondition solveCondition = m_boardUnits[index];
					if (solveCondition != null)
					{
						solveConditions.Add(solveCondition);
					}

					if (!m_boardUnits[index].m_isEmpty)
					{
						m_playerUnits.Add(m_boardUnits[index]);
					}

					index++;
				}
			}

			m_puzzleChecker = GetComponent<IPuzzleChecker>();
            m_puzzleChecker.Setup(puzzleEntity, this, solveConditions);

            m_lineContainer.Setup();

            if (null != m_sfxMovePiece)
			{
				AudioManager audManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>();
				m_sfxMovePiece.Setup(audManager);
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

		public bool Process(GridBoardUnit boardUnit)
		{
			if (!m_puzzleChecker.CanPlay())
				return false;

			// With nothing selected, only an unsolved piece can be picked; empty cells and
			// finished pieces are ignored.
			if (m_toggleController.GetToggleables().Count == 0)
			{
				if (boardUnit.m_isEmpty || boardUnit.HasSolved())
				{
					return false;
				}
			}

			// With one piece selected, tapping an empty cell is a move attempt.
			if (m_toggleController.GetToggleables().Count == 1)
			{
				if (boardUnit.m_isEmpty)
				{
					GridBoardUnit unit = m_toggleController.GetToggleables()[0] as GridBoardUnit;

					GridBoardMoveData nextMovement = new GridBoardMoveData(unit.GetCurSwap(), boardUnit.GetCurSwap());

					// A segment already used by any piece, in either direction, cannot be reused.
					if (IsAnyMovementExist(nextMovement))
						return false;

					// Rejects targets that are not one orthogonal step from the selected piece.
					if (!unit.CanMoveNext(nextMovement))
						return false;
				}
				else 
				{
					if (boardUnit.HasSolved())
						return false;
					
					// Tapping a piece drops the current selection. Tapping the same piece only
					// deselects it, while a different piece goes on to become the new selection.
					bool sameRef = m_toggleController.GetToggleables()[0] as GridBoardUnit == boardUnit; 
					m_toggleController.Clear();
					if (sameRef)
						return false;
				}
			}

			
			m_toggleController.AddToggleable(boardUnit, true);

			List<IToggleableUnit> toggles = m_toggleController.GetToggleables();

			// Two selected units, the piece first and the empty cell second, are swapped. The
			// selection is then cleared before all paths are redrawn.
			if (toggles.Count > 1)
			{
				GridBoardUnit unit1 = toggles[0] as GridBoardUnit;
				GridBoardUnit unit2 = toggles[1] as GridBoardUnit;

				m_swapController.SetSwap<GridBoardUnitData>(unit1, unit2);
				m_toggleController.Clear();

				RenderLine();

				if (null != m_sfxMovePiece)
				{
					m_sfxMovePiece.Play();
				}
                
			}

			return true;
		}

		public void RenderLine()
		{
			// One path per player piece, including pieces with no moves yet.
			List<GridBoardLineData> data = new List<GridBoardLineData>();

			for (int i = 0; i < m_playerUnits.Count; i++)
			{
				data.Add(m_playerUnits[i].GetLineData());
			}

			m_lineContainer.RenderLine(data);
		}

		public bool SwapBackOrigin(GridBoardUnit playerUnit, GridBoardUnitData data)
        {
            // Finds the unit currently at the target row and column, whether an empty slot or a
            // piece.
            GridBoardUnit boardUnit = m_boardUnits.Find(x => x.GetCurSwap().Equals(data));

            if (null != boardUnit)
            {
                m_swapController.SetSwap<GridBoardUnitData>(playerUnit, boardUnit);
                return true;
            }

            return false;
        }

		public void Reset()
		{
			// Reset is ignored while the checker does not allow play.
			if (!m_puzzleChecker.CanPlay())
				return;

			m_toggleController.Clear();

			for (int i = 0; i < m_playerUnits.Count; i++)
			{
				// Solved pieces keep their paths. An unsolved piece returns to its start cell and
				// loses its recorded moves only if a unit at that cell was found.
				if (!m_playerUnits[i].HasSolved())
				{
					if (SwapBackOrigin(m_playerUnits[i], m_playerUnits[i].OriginData))
					{
						m_playerUnits[i].Reset();
					}
				}
			}

			RenderLine();
		}
		public bool IsAnyMovementExist(GridBoardMoveData moveData)
		{
			for (int i = 0; i < m_playerUnits.Count; i++)
			{
				if (m_playerUnits[i].IsMovementExist(moveData))
				{
					return true;
				}
			}

			return false;
		}
        
	}
}
