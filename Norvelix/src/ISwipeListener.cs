/*
 * Receives swipe start, ongoing and end movements with deltas, plus a hold call.
 */
using UnityEngine;

namespace Norvelix
{
    public interface ISwipeListener
    {
        void OnStartSwipe(SwipeMovement swipeMov, Vector2 deltaPos);

        void OnSwiping(SwipeMovement swipeMov, Vector2 deltaPos);

        void OnEndSwipe(SwipeMovement swipeMov);

        void OnHoldSwipe(SwipeMovement swipeMov);
    }
}
