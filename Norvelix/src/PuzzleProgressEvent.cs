/*
 * Fields are public and set once by the constructor. m_isLastStage is true when the stage index
 * equals the stage count, one past the final stage, and m_triesLeft is the limit minus tries used.
 */
using UnityEngine;

namespace Norvelix
{
	/// <summary>
	/// Progress snapshot sent to listeners.
	/// </summary>
	public struct PuzzleProgressEvent
	{
		public bool m_isNewStage;
		public bool m_shouldNextSegment;
		public int m_curStage;
		public int m_curSegment;
		public int m_triesLeft;
		public bool m_isLastStage;

		public PuzzleProgressEvent(bool isNewStage, bool shouldNext, int curStage, int curSegment, int triesLeft, bool isLastStage){
			m_isNewStage = isNewStage;
			m_shouldNextSegment = shouldNext;
			m_curStage = curStage;
			m_curSegment = curSegment;
			m_triesLeft = triesLeft;
			m_isLastStage = isLastStage;
		}
	}
}
