/*
 * Restore purchase states; LAStoreManager unlocks only on SUCCESS.
 */
using System;

namespace Norvelix
{
    [Serializable]
    public enum RestorePurchaseStatus
    {
        START,
        FAILED,
        CONTINUE,
        SUCCESS,
        UNSUPPORTED_PLATFORM
    }
}
