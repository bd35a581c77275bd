/*
 * Reveals UI text gradually. TypeWriterText stores a Text's contents and blanks it. TypeWriter
 * queues these and on each update shows the front entry's prefix in proportion to elapsed time
 * over duration. It completes that entry and moves to the next once time exceeds duration, and
 * FastForward completes the front entry at once. Only the front entry advances.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Norvelix
{
    public class DialogText : MonoBehaviour
    {
        public Text m_text;
    }

    public class TypeWriterText
    {
        public Text m_curText;
        public char[] m_theText;
        public int m_initialLength;

        /// <summary>
        /// The Text must already hold the full string, because its contents are captured here and
        /// then cleared.
        /// </summary>
        public TypeWriterText(Text textObject)
        {
            m_curText = textObject;
            m_theText = textObject.text.ToCharArray();
            m_initialLength = textObject.text.Length;
            m_curText.text = string.Empty;
        }
    }

    public class TypeWriter
    {
        private Queue<TypeWriterText> m_texts = new Queue<TypeWriterText>();
        private float m_duration;
        private float m_counter;

        public TypeWriter(float duration)
        {
            m_duration = duration;
        }

        public void AddText(Text textObject)
        {
            m_texts.Enqueue(new TypeWriterText(textObject));
        }

        void Reset()
        {
            m_counter = 0.0f;
        }

        public void SetDuration(float duration)
        {
            m_duration = duration;
        }

        /// <summary>
        /// Shows the whole front text, drops it and resets the timer; does nothing on an empty
        /// queue.
        /// </summary>
        public void FastForward()
        {
            if (m_texts.Count <= 0)
            {
                return;
            }

            TypeWriterText curText = m_texts.Peek();
            string txt = string.Empty;
            for (int i = 0; i < curText.m_initialLength; ++i)
            {
                txt += curText.m_theText[i];
            }
            curText.m_curText.text = txt;

            m_texts.Dequeue();
            Reset();
        }

        public bool UpdateTypeWriter(float dt)
        {
            if(m_texts.Count > 0)
            {
                TypeWriterText curText = m_texts.Peek();

                m_counter += dt;
                // Reset drops any overshoot, so the next text starts from zero rather than
                // carrying leftover time.
                if(m_counter > m_duration)
                {
                    curText.m_curText.text = new string(curText.m_theText, 0, curText.m_initialLength);
                    m_texts.Dequeue();
                    Reset();
                }
                else
                {
                    // Example: 20 characters, duration 2, counter 0.5 gives ceil(0.25 × 20) = 5
                    // characters. At exactly 2 all 20 show, and the entry is dequeued on the next
                    // update.
                    int interTextAmount = Mathf.Clamp(Mathf.CeilToInt((m_counter / m_duration) * curText.m_initialLength), 0, curText.m_initialLength);
                    string txt = string.Empty;
                    for (int i = 0; i < interTextAmount; ++i)
                    {
                        txt += curText.m_theText[i];
                    }
                    curText.m_curText.text = txt;
                }
            }
            // Tells the caller whether more text remains to type.
            return m_texts.Count > 0;
        }
    }
}
