/*
 * A grid cell holding either a coloured piece or an empty slot, along with the data types for
 * cells, moves and coloured paths. The board swaps cells with each other. Each swap moves this
 * unit to the other cell's position and, for a piece, records the move. A piece is solved when its
 * recorded moves match its desired moves. GetLineData turns those moves into a coloured path. Taps
 * are forwarded to the owning PuzzleGridBoard, which decides what to select and swap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

namespace Norvelix
{
    [System.Serializable]
    public struct GridBoardUnitData : IEquatable<GridBoardUnitData>
    {
        public int Row;
        public int Col;

        [HideInInspector]
        public Vec2 Pos;

        public GridBoardUnitData(int r, int c, Vec2 pos)
        {
            Row = r;
            Col = c;
            Pos = pos;
        }

        /// <summary>
        /// Identity is row and column only, and Pos is ignored.
        /// </summary>
        public bool Equals(GridBoardUnitData other)
        {
            return Row == other.Row && Col == other.Col;
        }
    }

    [System.Serializable]
    public struct GridBoardMoveData : IEquatable<GridBoardMoveData>
    {
        public GridBoardUnitData From;
        public GridBoardUnitData To;

        public GridBoardMoveData(GridBoardUnitData fr, GridBoardUnitData to)
        {
            From = fr;
            To = to;
        }

        /// <summary>
        /// Direction-independent: a move from (0,0) to (0,1) equals a move from (0,1) to (0,0).
        /// </summary>
        public bool Equals(GridBoardMoveData other)
        {
            return (From.Equals(other.From) && To.Equals(other.To)) || (From.Equals(other.To) && To.Equals(other.From));
        }
    }

    public struct GridBoardLineData
    {
        public List<GridBoardMoveData> Movements;
        public int ColorIdx;

        public GridBoardLineData(List<GridBoardMoveData> movements, int colorIdx)
        {
            // Copies the list, so later moves by the unit do not change path data already handed
            // out.
            Movements = new List<GridBoardMoveData>(movements);
            ColorIdx = colorIdx;
        }
    }

    public class GridBoardUnit : MonoBehaviour, IPuzzleSolveCondition, IToggleableUnit, ISwappablePuzzleUnit<GridBoardUnitData>
    {
        public bool m_isEmpty;
        [Tooltip("0=blue, 1=green, 2=red")]
        public int m_colorIdx;

        public List<GridBoardMoveData> m_desiredMovements = new List<GridBoardMoveData>();

        private List<GridBoardMoveData> m_movements = new List<GridBoardMoveData>();
        private RectTransform m_rectTransform;
        private GridBoardUnitData m_unitData;

        private TapController m_tapController;
        private PuzzleGridBoard m_processor;
        private ToggleableLogic m_toggleLogic;
        
        public GridBoardUnitData OriginData
        {
            get;
            private set;
        }

        public void Setup(int r, int c, PuzzleGridBoard processor)
        {
            m_rectTransform = GetComponent<RectTransform>();
            // The position laid out in the scene becomes this cell's position, so pieces swapped
            // in later land on it.
            m_unitData = new GridBoardUnitData(r, c, new Vec2(m_rectTransform.anchoredPosition.x, m_rectTransform.anchoredPosition.y));
            // OriginData keeps the starting cell so the board can send the piece back on reset.
            OriginData = m_unitData;
            m_processor = processor;

            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);

            m_toggleLogic = new ToggleableLogic(gameObject);
        }

        private void SetUnitData(GridBoardUnitData data)
        {
            m_unitData = data;
            m_rectTransform.SetPos(m_unitData.Pos);
        }
        
        public GridBoardUnitData GetCurSwap()
        {
            return m_unitData;
        }

        public void Swap(GridBoardUnitData t)
        {
            // Empty slots are swapped too but record nothing, so only pieces build a path.
            if (!m_isEmpty)
            {
                m_movements.Add(new GridBoardMoveData(m_unitData, t));
            }
            
            SetUnitData(t);
        }

        public void SetToggle()
        {
            m_toggleLogic.SetToggle();
        }

        public bool ToggleFlag()
        {
            return m_toggleLogic.IsSelected;
        }

        public bool HasSolved()
        {
            if (!m_isEmpty)
            {
                // Empty cells always count as solved.
                return m_movements.IsEqual(m_desiredMovements);
            }
            return true;
        }

        public void ForceSolve()
        {

        }

        private void OnTap(BaseEventData baseEvent)
        {
            m_processor.Process(this);
        }

        public bool IsMovementExist(GridBoardMoveData next)
        {
            return m_movements.Exists(x => x.Equals(next));
        }

        public bool CanMoveNext(GridBoardMoveData next)
        {
            // Allows only a one-step orthogonal move from the current cell. From (1,1), target
            // (1,2) passes. (2,2) is diagonal and fails, (1,3) is too far, and (1,1) itself has
            // both differences 0 and fails.
            int rowDiff = Mathf.Abs(next.To.Row - m_unitData.Row);
            int colDiff = Mathf.Abs(next.To.Col - m_unitData.Col);

            if (rowDiff > 1 || colDiff > 1)
            {
                return false;
            }

            if (rowDiff == 1 && colDiff == 1)
            {
                return false;
            }

            if (rowDiff == 1 || colDiff == 1)
            {
                return true;
            }

            return false;
        }

        public GridBoardLineData GetLineData()
        {
            return new GridBoardLineData(m_movements, m_colorIdx);
        }

        /// <summary>
        /// Clears the path only; the position is restored by the board's swap.
        /// </summary>
        public void Reset()
        {
            m_movements.Clear();
        }
    }
}
