/*
 * Player settings kept as one serializable object: a language code starting at "en" and two
 * volumes starting at 1.
 */
using System;
using UnityEngine;

namespace Norvelix
{
    [Serializable]
    public class SettingsData
    {
        /// <summary>
        /// The fields are private but marked SerializeField, so Unity's serializer still stores
        /// them behind the public properties.
        /// </summary>
        [SerializeField]
        private string m_lang = "en";
        [SerializeField]
        private float m_bgmVolume = 1f;
        [SerializeField]
        private float m_fxVolume = 1f;

        public string Lang
        {
            get { return m_lang; }
            set { m_lang = value; }
        }

        public float BgmVolume
        {
            get { return m_bgmVolume; }
            set { m_bgmVolume = value; }
        }

        public float FxVolume
        {
            get { return m_fxVolume; }
            set { m_fxVolume = value; }
        }
    }
}
