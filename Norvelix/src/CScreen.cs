/*
 * A screen that opens and closes in response to button and visibility events routed through a
 * CSceneController. When a button press matches one of its opener ids and asks for a different
 * state, it sends a SetVisibleData event back through the controller. On receiving that event, the
 * named screen plays its appear or disappear transition, and other shown one-at-a-time screens
 * play disappear. Transition callbacks are relayed to view listeners and keep track of whether the
 * screen counts as shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Norvelix
{
	public class CScreen : MonoBehaviour, IObserver, ITransitionable, IGenericObserver< ButtonOpenerData >, IGenericObserver< SetVisibleData >
	{
		/// <summary>
		/// Compared with the m_viewId of incoming SetVisibleData events and returned by GetId.
		/// </summary>
		public string m_screenId;
		public List< string > m_buttonOpenerIds = new List< string >{};
		public bool m_isOneAtATime;
		public bool m_hideOnDisappear;
		
		/// <summary>
		/// WillPlay and DidPlay compare transition ids against these two strings to choose listener
		/// callbacks. Any other id still reaches m_transitionable but causes no callback and no
		/// state change.
		/// </summary>
		private readonly string m_onAppear = "OnAppear";
		private readonly string m_onDisappear = "OnDisappear";

		public TransitionableContainer m_transitionable;

		public List< GameObject > m_screenListenerObjects = new List< GameObject >{};
		public List< Component > m_screenListenerComps = new List< Component >{};
		
		private List< IViewListener > m_screenListeners = new List< IViewListener >{};
		
		private CSceneController m_sceneController;
		/// <summary>
		/// Set true in WillPlay for appear and false in DidPlay for disappear, so it stays true for
		/// the whole length of a disappear transition.
		/// </summary>
		private bool m_isShown;
		
		/// <summary>
		/// Appends to m_screenListeners without clearing it. Entries that have no IViewListener are
		/// skipped silently.
		/// </summary>
		private void InitListeners()
		{
			for (int i = 0; i < m_screenListenerObjects.Count; ++i)
			{
				IViewListener listener = m_screenListenerObjects[i].GetComponent< IViewListener >();
				if (null != listener)	{ m_screenListeners.Add( listener ); }
			}	
			for (int i = 0; i < m_screenListenerComps.Count; ++i)
			{
				IViewListener listener = m_screenListenerComps[i] as IViewListener;
				if (null != listener)	{ m_screenListeners.Add( listener ); }
			}
		}
		
		public void Setup( CSceneController sceneController )
		{
			InitListeners();
			// Uses activeSelf, so an active screen under an inactive parent still starts as shown.
			m_isShown = gameObject.activeSelf;
			
			// Both ReceiveMessage overloads call m_sceneController, so Setup has to run before any
			// message arrives.
			m_sceneController = sceneController;
			m_sceneController.AddSceneObserver( this );
		}
		
		public void AddScreenListener( IViewListener screenListener )
		{
			m_screenListeners.Add( screenListener );
		}
		
		public void RemoveScreenListener( IViewListener screenListener )
		{
			m_screenListeners.Remove( screenListener );
		}
		
        public void ReceiveMessage( ButtonOpenerData ev )
		{
			for (int i = 0; i < m_buttonOpenerIds.Count; ++i)
			{
				if (ev.m_buttonId == m_buttonOpenerIds[i])
				{
					// A request that matches the current state is dropped, for example pressing an
					// opener with m_setShow true while already shown. This returns without
					// scanning further.
					if (m_isShown == ev.m_setShow)	{ return; }
					// Carries this screen's one-at-a-time flag so that receiving screens can
					// decide whether to close.
					SetVisibleData setVisibleEv = new SetVisibleData( m_screenId, ev.m_setShow, m_isOneAtATime );
					m_sceneController.ProcessSceneEvent< SetVisibleData >( setVisibleEv );
					// Only one event per press, even if the same button id is listed twice.
					break;
				}
			}
		}
		
		/// <summary>
		/// When the event names another screen and both it and this one are one-at-a-time, a
		/// shown screen here closes itself.
		/// </summary>
		public void ReceiveMessage( SetVisibleData ev )
		{
			if (m_screenId == ev.m_viewId)
			{
				m_sceneController.PlayTransition( this, ev.m_visible ? m_onAppear : m_onDisappear );
			}
			else if (m_isShown && m_isOneAtATime && ev.m_isOneAtATime)
			{
				m_sceneController.PlayTransition( this, m_onDisappear );
			}
		}
		
		public string GetId()
		{
			return m_screenId;
		}

		public void SetPlay( string transitionId )
		{
			// Activates the object before the transition starts so that an inactive screen can
			// animate in.
			gameObject.SetActive( true );
			m_transitionable.SetPlay( transitionId );
		}
		
		public bool IsPlaying( string transitionId )
		{
			return m_transitionable.IsPlaying( transitionId );
		}
		
		public bool IsPlayingAny()
		{
			return m_transitionable.IsPlayingAny();
		}
		
		public void WillPlay( string transitionId )
		{
			for (int i = 0; i < m_screenListeners.Count; ++i)
			{
				if (transitionId == m_onAppear)			{ m_screenListeners[i].OnWillAppear(); }
				else if (transitionId == m_onDisappear)	{ m_screenListeners[i].OnWillDisappear(); }
			}
			// Runs after every listener's OnWillAppear, so listeners see the screen not yet marked
			// shown.
			if (transitionId == m_onAppear)			{ gameObject.SetActive( true ); m_isShown = true; }
		}
		
		public void DidPlay( string transitionId )
		{
			for (int i = 0; i < m_screenListeners.Count; ++i)
			{
				if (transitionId == m_onAppear)			{ m_screenListeners[i].OnDidAppear(); }
				else if (transitionId == m_onDisappear)	{ m_screenListeners[i].OnDidDisappear(); }
			}
			// Without m_hideOnDisappear the object stays active after disappearing, but no longer
			// counts as shown.
			if (transitionId == m_onDisappear)			{ m_isShown = false; }
			// Deactivation comes after OnDidDisappear, so listeners still run on an active object.
			if (m_hideOnDisappear && transitionId == m_onDisappear)			{ gameObject.SetActive( false ); }
		}
		
		public void SetFastForward( string transitionId )
		{
			m_transitionable.SetFastForward( transitionId );
		}
	}
}
