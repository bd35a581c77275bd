/*
 * Serializable dialog actor data: entity id plus actor name, sprite and face strings.
 */
using System;

namespace Norvelix
{
    [Serializable]
    public struct DialogEntityData
    {
        public string m_entityId;
        public string m_actorName;
        public string m_actorSprite;
        public string m_actorFace;
    }
}
