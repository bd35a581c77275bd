/*
 * Serializable record of a hint's id, text id and whether it has an image.
 */
using System;
using UnityEngine;

namespace Norvelix
{
    [Serializable]
    public class HintData
    {
        public string m_hintId;
        public string m_textId;
        public bool m_hasImage;
    }
}
