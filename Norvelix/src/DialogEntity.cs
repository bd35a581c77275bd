/*
 * Shows one dialog speaker. SetDialogEntityData fetches the body, face and eye sprites from
 * TextureManager. It places face and eye with fixed offsets: queen values when the entity id
 * contains "queen", princess values for any other id. Update blinks the eye on a timer. Init must
 * run first, since sprite lookup reaches the engine through the stored starter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class DialogEntity : MonoBehaviour
    {
        private IGameStarter m_gameStarter;

        public Text m_text;
        public Image m_actorImage;
        public Image m_actorFace;
        public Image m_actorEye;

        public string EntityId { get; set; }

        private DialogEntityData m_data;

        private Vector2 m_queenFaceOffset = new Vector2(0.0f, 165.0f);
        private Vector2 m_queenEyeOffset = new Vector2(3.5f, 178.7f);

        private Vector2 m_princessFaceOffset = new Vector2(-8.5f, 199.0f);
        private Vector2 m_princessEyeOffset = new Vector2(-10.0f, 211.5f);

        private float m_counterBlink = 0.0f;
        /// <summary>
        /// The eye shows once the counter passes 3.0 s and hides once it passes 3.2 s, then the
        /// cycle restarts, giving a blink of about 0.2 s roughly every 3.2 s.
        /// </summary>
        void Update()
        {
            m_counterBlink += Time.deltaTime;
            if (m_counterBlink > 3.0f)
            {
                m_actorEye.gameObject.SetActive(true);
                if(m_counterBlink > 3.2f)
                {
                    m_actorEye.gameObject.SetActive(false);
                    m_counterBlink = 0.0f;
                }
            }
        }

        public void Init(IGameStarter gameStarter)
        {
            m_gameStarter = gameStarter;
        }

        public void SetDialogEntityData(DialogEntityData entityData)
        {
            // Clears the previous speaker's line so old text never shows with new art.
            m_text.text = string.Empty;

            // Sprites change only when a TextureManager is registered; the entity data and id are
            // stored either way.
            if (null != m_gameStarter.GetGameEngine().GetSystem<TextureManager>())
            {
                m_actorImage.sprite = m_gameStarter.GetGameEngine().GetSystem<TextureManager>().GetSprite(entityData.m_actorSprite);
                m_actorImage.SetNativeSize();

                // The face object is hidden when no face sprite name is given, though the lookup
                // still runs.
                m_actorFace.gameObject.SetActive(!string.IsNullOrEmpty(entityData.m_actorFace));
                m_actorFace.sprite = m_gameStarter.GetGameEngine().GetSystem<TextureManager>().GetSprite(entityData.m_actorFace);
                m_actorFace.SetNativeSize();
                // String.Contains is case-sensitive, so an id with "Queen" gets the princess
                // offsets.
                m_actorFace.rectTransform.anchoredPosition = entityData.m_entityId.Contains("queen")?
                                                                m_queenFaceOffset :
                                                                m_princessFaceOffset;

                m_actorEye.sprite = m_gameStarter.GetGameEngine().GetSystem<TextureManager>().GetSprite(entityData.m_entityId.Contains("queen") ? "queen_eye" : "princess_eye");
                m_actorEye.SetNativeSize();
                m_actorEye.rectTransform.anchoredPosition = entityData.m_entityId.Contains("queen") ?
                                                                m_queenEyeOffset :
                                                                m_princessEyeOffset;
            }

            m_data = entityData;
            // DialogManager finds the speaker of each line by comparing against this id.
            EntityId = m_data.m_entityId;
        }

        public void SetDialogText(string text)
        {
            m_text.text = text;
        }
    }
}
