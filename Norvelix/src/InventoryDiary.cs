/*
 * Plays or fast-forwards the "OnOpen" transition of the diary icon. It uses the ITransitionable
 * found on a linked object during Awake.
 */
using UnityEngine;

namespace Norvelix
{
    public class InventoryDiary : UnityEngine.MonoBehaviour, IInventoryItem
    {
        public GameObject m_transitionableObject;
        private ITransitionable m_transitionable;
        private const string PLAY_INVENT_DIARY_ID = "OnOpen";

        void Awake()
        {
            m_transitionable = m_transitionableObject.GetComponent<ITransitionable>();
        }

        public void AnimateInventoryDiary(bool isPlay)
        {
            if (isPlay == true)
            {
                m_transitionable.SetPlay(PLAY_INVENT_DIARY_ID);
            }
            else
            {
                // Called with false when the inventory hides.
                m_transitionable.SetFastForward(PLAY_INVENT_DIARY_ID);
            }
        }
    }

}
