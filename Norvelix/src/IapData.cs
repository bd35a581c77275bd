using System;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// The licence flag: a new save is the free version.
    /// </summary>
    [Serializable]
    public class IapData
    {
        public const int IAP_FREE_VERSION = 0;
        private const int IAP_PAID_VERSION = 1;

        [SerializeField]
        private int m_iapVersion = IAP_FREE_VERSION;

        public int GetIapVersion()
        {
            return m_iapVersion;
        }

        public void SetPaidIapVersion()
        {
            m_iapVersion = IAP_PAID_VERSION;
        }
    }
}
