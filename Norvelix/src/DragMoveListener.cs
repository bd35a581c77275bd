/*
 * Reacts to a drag-move piece's solved state. When solved, it shows each collected object and
 * starts a named transition on it. When unsolved and hiding is enabled, it hides the objects and
 * stops the sound. SetupDragMoveListener must run first, since it fills the
 * object-to-transitionable map from both inspector lists and prepares the optional sound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	public class DragMoveListener : MonoBehaviour, IDragMoveListener
	{
		public List<GameObject> m_transitionableObjs = new List<GameObject>();
		public List<Component> m_transitionableComps = new List<Component>();

		public bool m_shouldHideOnUnsolved;
		public string m_onSolvedTransitionId;
		public SfxComponent m_sfx;

		/// <summary>
		/// Keyed by GameObject, so the same object listed twice, or once in each list, makes
		/// Dictionary.Add throw during setup.
		/// </summary>
		private Dictionary<GameObject, ITransitionable> m_transitionables = new Dictionary<GameObject, ITransitionable>();

		public void SetupDragMoveListener(GameEngine gameEngine)
		{
			for (int i = 0; i < m_transitionableObjs.Count; i++)
			{
				ITransitionable transitionable = m_transitionableObjs[i].GetComponent<ITransitionable>();
				if (transitionable != null)
				{
					m_transitionables.Add(m_transitionableObjs[i], transitionable);
				}
			}

			for (int i = 0; i < m_transitionableComps.Count; i++)
			{
				ITransitionable transitionable = m_transitionableComps[i] as ITransitionable;
				if (transitionable != null)
				{
					m_transitionables.Add(m_transitionableComps[i].gameObject, transitionable);
				}
			}

			if (null != m_sfx)
			{
				m_sfx.Setup(gameEngine.GetSystem<AudioManager>());
			}
		}

		public void HasDragMoveSolved(bool hasSolved)
		{
			if (hasSolved)
			{
				foreach (KeyValuePair<GameObject, ITransitionable> keyValue in m_transitionables)
				{
					keyValue.Key.SetActive(true);
					 
					// A transition already playing is not restarted on repeated solved reports.
					// The sound starts only alongside a newly started transition, and only if it
					// is not already playing.
					if (!keyValue.Value.IsPlaying(m_onSolvedTransitionId))
					{
						keyValue.Value.SetPlay(m_onSolvedTransitionId);
						if (null != m_sfx && !m_sfx.IsPlaying())
						{
							m_sfx.Play();
						}
					}
				}
			}
			else
			{
				if (m_shouldHideOnUnsolved)
				{
					foreach (KeyValuePair<GameObject, ITransitionable> keyValue in m_transitionables)
					{
						keyValue.Key.SetActive(false);                  
					}
					if (null != m_sfx)
					{
						m_sfx.Stop();
					}
				}
			}
		}
	}
}
