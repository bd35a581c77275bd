/*
 * Transition contracts: an ITransition plays, stops and fast-forwards, and an ITransitionable
 * plays transitions picked by string id. An ITransitionManager queues transitionable and id pairs
 * and advances them in UpdateTransitions, as LAPuzzleParent does each frame with its appear and
 * disappear ids.
 */
using UnityEngine;

namespace Norvelix
{
    public interface ITransition
    {
        string GetTransitionName();

        void Play();

        void Stop();

        bool IsPlaying();

        void FastForward();
    }

    public interface ITransitionListener
    {
        void OnWillPlay();
        void OnDidPlay();
    }

    public interface ITransitionManager
    {
        void AddTransition(ITransitionable transitionable, string transitionId);

        void UpdateTransitions();

        bool IsPlaying();

        int CountTransition();

        void Clear();
    }

    public interface ITransitionable
    {
        string GetId();

        void SetPlay(string transitionId);

        bool IsPlayingAny();
        bool IsPlaying(string transitionId);

        void WillPlay(string transitionId);
        void DidPlay(string transitionId);

        void SetFastForward(string transitionId);
    }
}
