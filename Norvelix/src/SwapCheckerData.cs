/*
 * Serializable record of a unit's fixed Id, its current Group and its position within that group,
 * as used by the unordered win check and by swap listeners.
 */
using UnityEngine;

namespace Norvelix
{
    [System.Serializable]
    public class SwapCheckerData
    {
        public int Id;
        public int Group;
        public int IdxInGroup;

        
        public SwapCheckerData(int id, int grp, int idx)
        {
            Id = id;
            Group = grp;
            IdxInGroup = idx;
        }

    }
}
