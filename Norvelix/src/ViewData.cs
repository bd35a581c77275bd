/*
 * Serializable struct holding a single private view id string.
 */
using System;

namespace Norvelix
{
    [Serializable]
    public struct ViewData
    {
        string m_viewId;
    }
}
