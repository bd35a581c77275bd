/*
 * Turns a tap on this object into a scene event. Setup, called by the scene controller, registers
 * OnTap with a TapController and collects the tap conditions from the listed objects. OnTap
 * forwards m_buttonData to the controller only when every condition allows it, so Setup must run
 * before any tap arrives.
 */
namespace Norvelix
{
    using System.Collections.Generic;
        using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class CButtonScreenOpener : MonoBehaviour
    {
        public ButtonOpenerData m_buttonData;
        private CSceneController m_sceneController;
        private TapController m_tapController;
        public List<GameObject> m_tapConditionObjects = new List<GameObject>();
        private List<IButtonOpenerCondition> m_tapConditions = new List<IButtonOpenerCondition>();

        private void OnTap(BaseEventData baseEvent)
        {
            // Any single condition returning false blocks the tap, and with no conditions the data
            // is always forwarded.
            for (int i = 0; i < m_tapConditions.Count; i++) {
                if (!m_tapConditions[i].CanTap()) {
                    print("cant tap button " + m_buttonData.m_buttonId);
                    return;
                }
            }
            m_sceneController.ProcessSceneEvent<ButtonOpenerData>(m_buttonData);
        }

        public void Setup(CSceneController sceneController)
        {
            m_sceneController = sceneController;
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
            for (int i = 0; i < m_tapConditionObjects.Count; i++) {
                // Objects without an IButtonOpenerCondition component are skipped silently.
                IButtonOpenerCondition tempCondition = m_tapConditionObjects[i].GetComponent<IButtonOpenerCondition>();
                if (tempCondition != null) {
                    m_tapConditions.Add(tempCondition);
                }
            }
        }
    }
}
