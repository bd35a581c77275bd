/*
 * Fade direction for audio: in, out, or none.
 */
using System;

namespace Norvelix
{
    [Serializable]
    public enum AudioFadeType
    {
        IN,
        OUT,
        NONE
    }
}
