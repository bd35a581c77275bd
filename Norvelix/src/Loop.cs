/*
 * Tween loop modes: restart, yoyo or incremental.
 */
using System;

namespace Norvelix
{
    [Serializable]
    public enum Loop
    {
        Restart,
        Yoyo,
        Incremental
    }
}
