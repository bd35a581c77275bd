/*
 * Transitional unit set up with its puzzle, then stepped forward or back.
 */
using UnityEngine;

namespace Norvelix
{
    public interface ITransitionalUnit
    {
        void Setup(PuzzleTransitional puzzleTransitional, PuzzleEntity puzzleEntity);
        void SetNextTransition();
        void SetPreviousTransition();
    }
}
