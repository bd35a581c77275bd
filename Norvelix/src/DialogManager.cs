/*
 * Plays a dialog sequence one line at a time. SetDialogData loads the lines into a
 * SequenceController and gives actors to DialogEntity slots by index. Each NextDialog either
 * finishes the line being typed or dequeues the next line. A new line gets its localized text
 * written to the matching entity and passed to a TypeWriter, and Update polls its progress. Init
 * must be called before SetDialogData and NextDialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Norvelix
{
    [Serializable]
    public class DialogData
    {
        /// <summary>
        /// Must equal some actor's m_entityId for the line to be shown.
        /// </summary>
        public string m_entityId;
        public string m_textId;
    }

    [Serializable]
    public class DialogSequenceData
    {
        public string m_id;
        public List<DialogEntityData> m_dialogActors;
        public List<DialogData> m_dialogs;
    }
}

public class DialogGenerator : UnityEngine.MonoBehaviour
{
    public Norvelix.DialogSequenceData m_dialogSequences;
}

namespace Norvelix
{ 
    public class DialogManager : MonoBehaviour
    {
        private IGameStarter m_gameStarter;
        private LocalizationManager m_localizationManager;
        private GamePersisters m_persisters;

        private SequenceController<DialogData> m_dialogSequences;
        public List<DialogEntity> m_dialogEntities = new List<DialogEntity>();

        /// <summary>
        /// Read once in Init to build the TypeWriter; later changes have no effect on it.
        /// </summary>
        public float m_duration;
        private TypeWriter m_typeWriter;
        private bool m_isPlaying = false;

        public void Init(IGameStarter gameStarter)
        {
            m_gameStarter = gameStarter;
            m_localizationManager = m_gameStarter.GetGameEngine().GetSystem<LocalizationManager>();
            m_persisters = m_gameStarter.GetGameEngine().GetSystem<GamePersisters>();

            for(int i = 0; i < m_dialogEntities.Count; ++i)
            {
                m_dialogEntities[i].Init(m_gameStarter);
            }

            m_typeWriter = new TypeWriter(m_duration);
        }

        public void SetDialogData(DialogSequenceData data)
        {
            m_dialogSequences = new SequenceController<DialogData>(data.m_dialogs);
            // Actors past the number of entities are ignored; entities past the number of actors
            // keep their earlier data.
            for (int i = 0; i < data.m_dialogActors.Count; ++i)
            {
                if(m_dialogEntities.Count > i)
                {
                    m_dialogEntities[i].SetDialogEntityData(data.m_dialogActors[i]);
                }
            }
        }

        public void EndCurDialog()
        {
            m_isPlaying = false;
            m_typeWriter.FastForward();
        }

        public bool NextDialog()
        {
            if(m_isPlaying)
            {
                EndCurDialog();
                
                return true;
            }

            if(m_dialogSequences.Count() > 0)
            {
                m_isPlaying = true;
                DialogData dialog = m_dialogSequences.DequeueSequence();
                if(dialog != null)
                {
                    // With no matching entity the line is skipped, but the step still counts and
                    // m_isPlaying stays set until the next Update.
                    DialogEntity entity = m_dialogEntities.Find(x => { return x.EntityId == dialog.m_entityId; });
                    if (null != entity)
                    {
                        // Reads the language from settings on every line, so a language change
                        // applies from the next line.
                        entity.SetDialogText(m_localizationManager.GetLocalizedText(m_persisters.GetData<SettingsData>().Lang, dialog.m_textId));
                        m_typeWriter.AddText(entity.m_text);
                    }
                }

                return true;
            }

            return false;
        }

        void Update()
        {
            if(m_isPlaying)
            {
                // Stays true while the TypeWriter still has queued text.
                m_isPlaying = m_typeWriter.UpdateTypeWriter(Time.deltaTime);
            }
        }
    }
}
