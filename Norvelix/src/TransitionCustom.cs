/*
 * Groups several transitions under one id. In Awake it collects ITransition instances from two
 * inspector lists, then forwards Play, Stop and FastForward to each of them. It counts as playing
 * while any of them is still playing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{
	public class TransitionCustom : MonoBehaviour, ITransition
	{
        #region Fields
		public string m_transitionId;
		public List< Component > m_transitionObjects = new List< Component >{};
		public List< GameObject > m_transitionGOs = new List< GameObject >{};

		private List< ITransition > m_transitions = new List< ITransition >();
        #endregion
        
		/// <summary>
		/// The lists are read once here. Entries added later are never picked up.
		/// </summary>
		private void Awake()
		{
			for (int i = 0; i < m_transitionObjects.Count; ++i)
			{
				// Components that do not implement ITransition are skipped without notice.
				ITransition transition = m_transitionObjects[i] as ITransition;
				if (null != transition)	{ m_transitions.Add( transition ); }
			}	
			for (int i = 0; i < m_transitionGOs.Count; ++i)
			{
				// Takes only the first ITransition on each GameObject, so further ones on the same
				// object are ignored.
				ITransition transition = m_transitionGOs[i].GetComponent< ITransition >();
				if (null != transition)	{ m_transitions.Add( transition ); }
			}
		}
		
		public string GetTransitionName()
		{
			return m_transitionId;
		}
		
	 	public void Play()
		{
			for (int i = 0; i < m_transitions.Count; ++i)
			{
				m_transitions[i].Play();
			}
		}
		
		public void Stop()
		{
			for (int i = 0; i < m_transitions.Count; ++i)
			{
				m_transitions[i].Stop();
			}
		}

		/// <summary>
		/// Returns false for an empty list, so a group with no children finishes at once.
		/// </summary>
		public bool IsPlaying()
		{
			bool isPlaying = false;
			for (int i = 0; i < m_transitions.Count; ++i)
			{
				if (m_transitions[i].IsPlaying())
				{
					isPlaying = true;
					break;
				}
			}
			return isPlaying;
		}
		
		public void FastForward()
		{
			for (int i = 0; i < m_transitions.Count; ++i)
			{
				m_transitions[i].FastForward();
			}
		}
	}
}
