/*
 * Serves hint text: the first hint id still held by HintPersister is looked up in the localization
 * manager, and hints are used up through RemoveHint. Taps on the hint button are allowed only
 * while the store manager reports that no purchase is needed.
 */
using UnityEngine;

namespace Norvelix
{
    public class HintController : MonoBehaviour, IGameController,IButtonOpenerCondition
    {
        private IGameStarter m_gameStarter;
        public HintView m_hintView;

        private LocalizationManager m_locManager;

        private HintPersister m_hintPersister;

        private LAStoreManager m_storeManager;

        public bool CanTap()
        {
            return !m_storeManager.DoesNeedPurchase();
        }

        public void InitGameController(IGameStarter gameStarter)
        {
            m_gameStarter = gameStarter;
        }

        /// <summary>
        /// The engine systems and persister are fetched here, not in InitGameController, so CanTap,
        /// GetCurHintText and RemoveHint need this to have run.
        /// </summary>
        public void StartGameController()
        {
            m_locManager = m_gameStarter.GetGameEngine().GetSystem<LocalizationManager>();
            m_storeManager = m_gameStarter.GetGameEngine().GetSystem<LAStoreManager>();

            GamePersisters persisters = m_gameStarter.GetGameEngine().GetSystem<GamePersisters>();

            m_hintPersister = persisters.GetPersister<HintPersister>();

            m_hintView.Setup(this);

        }

        public string GetCurHintText()
        {
            return m_locManager.GetLocalizedText(m_hintPersister.GetCurHintId());
        }

        public bool RemoveHint(string hintId)
        {
            return m_hintPersister.RemoveHint(hintId);
        }
    }

}
