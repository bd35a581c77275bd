/*
 * Keeps every line segment of the board and redraws them from paths. Each redraw hides all lines,
 * then shows the line for each move in its path's colour. Setup collects the child lines only when
 * none were assigned in the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	public class GridBoardLineContainer : MonoBehaviour
	{
		public List<GridBoardLine> m_gridBoardLines = new List<GridBoardLine>();

		public void Setup()
		{
			if (m_gridBoardLines.Count == 0)
			{
				m_gridBoardLines = new List<GridBoardLine>(GetComponentsInChildren<GridBoardLine>());
			}
		}

		private GridBoardLine GetLine(GridBoardMoveData moveData)
		{
			// Move equality ignores direction, so the segment A–B also matches a move from B to A.
			return m_gridBoardLines.Find(x => x.m_moveData.Equals(moveData));
		}

		public void RenderLine(List<GridBoardLineData> lineData)
		{
			Reset();

			for (int i = 0; i < lineData.Count; i++)
			{
				for (int j = 0; j < lineData[i].Movements.Count; j++)
				{
					GridBoardLine line = GetLine(lineData[i].Movements[j]);
					if (null != line)
					{
						line.Render(lineData[i].ColorIdx);
					}
				}
			}
		}

		 public void Reset()
		 {
		 	for (int i = 0; i < m_gridBoardLines.Count; i++)
		 	{
		 		m_gridBoardLines[i].SetShow(false);
		 	}
		 }
	}
}
