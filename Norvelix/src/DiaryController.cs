/*
 * Game controller that gets the diary and note-diary data from the game's persisters, sets up the
 * book view, and appends entry ids to either list without duplicates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class DiaryController : MonoBehaviour, IGameController
    {

        public DiaryBookView m_diaryBookView;
        private DiaryData m_diaryData;
        private NoteDiaryData m_noteDiaryData;

        #region IGameController
        public void InitGameController(IGameStarter gameStarter)
        {
            GamePersisters persisters = gameStarter.GetGameEngine().GetSystem<GamePersisters>();

            m_diaryData = persisters.GetData<DiaryData>();
            m_noteDiaryData = persisters.GetData<NoteDiaryData>();

            m_diaryBookView.Setup(gameStarter);

            // Debug builds start with one diary entry already added.
            if (GameConstants.IS_DEBUG_MODE)
            {
                AddDiary("notetelephone");
            }

        }

        public void StartGameController()
        {
        }
        #endregion

        /// <summary>
        /// Ids are appended in unlock order, and DiaryView's ShowLastDiary treats the last element
        /// as the newest; an id already present is ignored.
        /// </summary>
        public void AddDiary(string diaryId)
        {
            if(!m_diaryData.IsDiaryUnitExist(diaryId))
            {
                m_diaryData.m_units.Add(new DiaryUnitData(diaryId));
            }
        }

        /// <summary>
        /// Same rule as AddDiary, applied to the note-diary list.
        /// </summary>
        public void AddNoteDiary(string diaryId)
        {
            if (!m_noteDiaryData.IsDiaryUnitExist(diaryId))
            {
                m_noteDiaryData.m_units.Add(new DiaryUnitData(diaryId));
            }
        }

    }
}
