/*
 * Swipe-block unit set up per entity; it moves to a candidate position when allowed and can be
 * reset.
 */
using UnityEngine;

namespace Norvelix
{
    public interface ISwipeBlocksUnit
    {
        void Setup(PuzzleEntity puzzleEntity);

        RectTransform GetRectTransform();

        Vector2 GetCandidatePos();

        void SwipeToCandidatePos(bool canMove);

        bool IsSwiping();

        void ResetBlocksUnit();
    }
}
