using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Holds the one alert window and gives it the localization it shows texts with.
    /// </summary>
    public class AlertManager : MonoBehaviour, ISystem
    {
        public AlertWindow m_alertWindow;

        public void InitSystem(GameEngine gameEngine)
        {
            m_alertWindow.Setup(gameEngine.GetSystem<LocalizationManager>());
        }

        public void StartSystem()
        {
        }

        public void OnChangeScene(int index)
        {
        }

        public AlertWindow GetAlertWindow()
        {
            return m_alertWindow;
        }
    }
}
