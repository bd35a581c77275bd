using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Animator shortcuts.
    /// </summary>
    public static class AnimatorExtensions
    {
        /// <summary>
        /// True once the state of that name is current on the base layer and has played to its end.
        /// </summary>
        public static bool HasFinishedPlayingAnim(this Animator animator, string stateName)
        {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            return info.IsName(stateName) && info.normalizedTime >= 1f;
        }
    }
}
