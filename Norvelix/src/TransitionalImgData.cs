/*
 * Serializable sprite paired with a 2D position.
 */
using System;
using UnityEngine;

namespace Norvelix
{
    [Serializable]
    public struct TransitionalImgData
    {
        public Sprite Sprt;
        public Vector2 Pos;
    }
}
