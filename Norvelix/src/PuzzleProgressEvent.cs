using UnityEngine;

namespace Norvelix
{
	/// <summary>
	/// Progress snapshot sent to listeners; m_curTries holds the tries remaining.
	/// </summary>
	public struct PuzzleProgressEvent
	{
		public bool m_isNewStage;
		public bool m_shouldNextSegment;
		public int m_curStage;
		public int m_curSegment;
		public int m_curTries;
		public bool m_isLastStage;

		public PuzzleProgressEvent(bool isNewStage, bool shouldNext, int curStage, int curSegment, int curTries, bool isLastStage){
			m_isNewStage = isNewStage;
			m_shouldNextSegment = shouldNext;
			m_curStage = curStage;
			m_curSegment = curSegment;
			m_curTries = curTries;
			m_isLastStage = isLastStage;
		}
	}
}
