/*
 * Hosts a two-page book: the solution page at index 0 and the diary page at index 1, each driven
 * by an IDiaryView on its object. Setup prepares the page views and the open-book sound. When the
 * book is about to appear, it plays the sound, activates the current page and asks it for its
 * latest entry, then hides the inventory and HUD. Only the HUD is turned back on as the book
 * starts to leave.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class DiaryBookView : MonoBehaviour, IViewListener
    {

        public List<GameObject> m_diaryViewObjs = new List<GameObject>();
        /// <summary>
        /// Filled in Setup only with objects that carry an IDiaryView, so it matches
        /// m_diaryViewObjs index for index only when every object has one.
        /// </summary>
        private List<IDiaryView> m_diaryViews = new List<IDiaryView>();

        private InventoryController m_inventoryController;

        public SfxComponent m_sfxOpenBook;

        /// <summary>
        /// Always 0 or 1; ShowCurView hides the page at 1 minus this index, so exactly two pages
        /// are assumed.
        /// </summary>
        private int m_curShowingIdx = 0;

        public void Setup(IGameStarter gameStarter)
        {
            for (int i = 0; i < m_diaryViewObjs.Count; i++)
            {
                var dv = m_diaryViewObjs[i].GetComponent<IDiaryView>();
                if (dv != null)
                {
                    dv.SetupDiary(gameStarter);
                    m_diaryViews.Add(dv);
                }
            }

            m_inventoryController = gameStarter.GetController<InventoryController>();
            m_sfxOpenBook.Setup(gameStarter.GetGameEngine().GetSystem<AudioManager>());

        }

        public void OnDidAppear()
        {
        }

        public void OnWillAppear()
        {
            if(null != m_sfxOpenBook)
            {
                m_sfxOpenBook.Play();
            }
            ShowCurView();
            m_inventoryController.ShowInventory(false,false);
            m_inventoryController.ShowHud(false);
        }

        public void OnDidDisappear()
        {
        }

        public void OnWillDisappear()
        {
            m_inventoryController.ShowHud(true);
        }

        private void ShowCurView()
        {
            m_diaryViewObjs[m_curShowingIdx].SetActive(true);
            m_diaryViews[m_curShowingIdx].ShowLastDiary();
            m_diaryViewObjs[1 - m_curShowingIdx].SetActive(false);
        }

        /// <summary>
        /// Both switchers set the index and refresh at once, so the switch also works while the
        /// book is open.
        /// </summary>
        public void ShowDiaryView()
        {
            m_curShowingIdx = 1;
            ShowCurView();
        }

        public void ShowSolutionView()
        {
            m_curShowingIdx = 0;
            ShowCurView();
        }
    }

}
