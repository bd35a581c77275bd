/*
 * Tween mode: move to a target or by an amount.
 */
using System;

namespace Norvelix
{
    [Serializable]
    public enum TweenType
    {
        To,
        By
    }
}
