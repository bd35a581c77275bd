/*
 * Pages through one diary list, the main diary when m_diaryIdx is 0 and the note diary otherwise,
 * showing one DiaryUnitView at a time by entry id. SetupDiary indexes the page views by id and
 * reads the saved data. ShowLastDiary jumps to the newest entry when new ones have appeared, and
 * ShowNext and ShowPrev step one entry within the list.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{

    public class DiaryView : MonoBehaviour, IDiaryView
    {
        private DiaryUnitView m_curShownUnit;
        public List<DiaryUnitView> m_diaryUnitViews = new List<DiaryUnitView>();
        /// <summary>
        /// Built in SetupDiary; a duplicate m_id among the unit views makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, DiaryUnitView> m_dictViews = new Dictionary<string, DiaryUnitView>();

        private DiaryData m_diaryData;
        private NoteDiaryData m_noteDiaryData;
        private int m_curShownIdx = 0;
        /// <summary>
        /// List size seen at the last ShowLastDiary jump, used to tell whether entries were added
        /// since then.
        /// </summary>
        private int m_prevDataCount = 0;

        public int m_diaryIdx;

        public SfxComponent m_sfxComponent;

        public void SetupDiary(IGameStarter gameStarter)
        {
            GamePersisters persisters = gameStarter.GetGameEngine().GetSystem<GamePersisters>();

            m_diaryData = persisters.GetData<DiaryData>();
            m_noteDiaryData = persisters.GetData<NoteDiaryData>();

            for (int i = 0; i < m_diaryUnitViews.Count; i++)
            {
                m_diaryUnitViews[i].Setup();
                m_dictViews.Add(m_diaryUnitViews[i].m_id, m_diaryUnitViews[i]);
            }

            if(null != m_sfxComponent)
            {
                m_sfxComponent.Setup(gameStarter.GetGameEngine().GetSystem<AudioManager>());
            }
        }

        /// <summary>
        /// Hides the current page first, so an id with no matching view leaves no page shown and
        /// plays no sound.
        /// </summary>
        public void ShowDiary(string id)
        {
            if(null != m_curShownUnit)
            {
                m_curShownUnit.Hide();
            }

            DiaryUnitView unit = null;
            if(m_dictViews.TryGetValue(id,out unit))
            {
                unit.Show();
                m_curShownUnit = unit;
                if(null != m_sfxComponent)
                {
                    m_sfxComponent.Play();
                }
            }
        }

        public void ShowLastDiary()
        {
            var dataList = (m_diaryIdx == 0) ? m_diaryData.m_units : m_noteDiaryData.m_units;

            if (dataList.Count == 0)
            {
                return;
            }

            // Jumps only when the count has changed. With 3 entries, the first call shows index 2
            // and stores 3. Reopening with still 3 keeps the page the reader left on, and after a
            // fourth entry is added it shows index 3.
            if(m_prevDataCount != dataList.Count)
            {
                m_prevDataCount = dataList.Count;
                m_curShownIdx = dataList.Count - 1;
                ShowDiary(dataList[m_curShownIdx].m_id);
            }
        }

        public void ShowNext()
        {
            var dataList = (m_diaryIdx == 0) ? m_diaryData.m_units : m_noteDiaryData.m_units;
            // Stops at the last entry; ShowPrev likewise stops at index 0.
            if (dataList.Count > (m_curShownIdx + 1))
            {
                m_curShownIdx++;
                ShowDiary(dataList[m_curShownIdx].m_id);
            }
        }

        public void ShowPrev()
        {
            if (m_curShownIdx > 0)
            {
                var dataList = (m_diaryIdx == 0) ? m_diaryData.m_units : m_noteDiaryData.m_units;
                m_curShownIdx--;
                ShowDiary(dataList[m_curShownIdx].m_id);
            }
        }
    }
}
