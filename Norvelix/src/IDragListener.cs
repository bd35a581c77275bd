/*
 * Receives drag start, move and end positions as 2D vectors.
 */
using UnityEngine;

namespace Norvelix
{
    public interface IDragListener
    {
        void OnDrag(Vector2 dragPos);

        void OnDragStart(Vector2 dragPos);

        void OnDragEnd(Vector2 dragPos);
    }
}
