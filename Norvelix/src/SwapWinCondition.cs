/*
 * Serializable list of integer contents for a swap win condition.
 */
using System;
using System.Collections.Generic;

namespace Norvelix
{
    [Serializable]
    public struct SwapWinCondition
    {
        public List<int> Contents;
    }
}
