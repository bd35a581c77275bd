/*
 * A text id with a delay and a duration, grouped into lists per slide.
 */
using System;
using System.Collections.Generic;

namespace Norvelix
{
    [Serializable]
    public struct TxtPerSlide
    {
        public string m_txtId;
        public float m_delay;
        public float m_duration;
    }

    [Serializable]
    public struct TxtPerSlides
    {
        public List<TxtPerSlide> m_txtIds;
    }
}
