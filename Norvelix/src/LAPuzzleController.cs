/*
 * Switches between two puzzle parents when the scene changes. It records the new scene in player
 * data and saves, plays a disappear transition on the current parent and an appear transition on
 * the other, and then flushes the old parent's entities once all transitions end.
 */
using UnityEngine;
using Norvelix;
using System.Collections.Generic;

public class LAPuzzleController : MonoBehaviour, IButtonOpenerCondition, IViewListener
{

	public List<LAPuzzleParent> m_puzzleParents = new List<LAPuzzleParent>();
	public string m_parentAppearId;
	public string m_parentDisappearId;
	private GamePersisters m_persisters;
	/// <summary>
	/// Index of the visible parent. It only flips between 0 and 1, so the list must hold two
	/// parents.
	/// </summary>
	private int m_curPuzzleParent = 0;
	public ITransitionManager m_transitionManager = new TransitionManagerParallel ();
	private bool m_shouldFlush;
	private ParticleManager m_particleManager;

	public bool CanTap ()
	{
		return m_puzzleParents[m_curPuzzleParent].CanInteract();
	}

	public void InitPuzzle (IGameStarter gameStarter)
	{
		for (int i = 0; i < m_puzzleParents.Count; i++) {
			m_puzzleParents[i].InitPuzzleParent(gameStarter, this);
		}

		m_puzzleParents[m_curPuzzleParent].SetPuzzleParent();
		m_persisters = gameStarter.GetGameEngine().GetSystem<GamePersisters>();
		m_particleManager = gameStarter.GetGameEngine().GetSystem<ParticleManager>();
	}

	/// <summary>
	/// Returns false and changes nothing while a transition is still playing. Otherwise it returns
	/// true.
	/// </summary>
	public bool SetNextScene (string sceneId) {
		if (m_transitionManager.IsPlaying()) {
			return false;
		}

		m_particleManager.StopAll(false);

		LAPlayerData playerData = m_persisters.GetData<LAPlayerData>();
		playerData.m_currentScene = sceneId;
		// In debug mode the new scene id is set in memory but not saved.
		if (!GameConstants.IS_DEBUG_MODE) {
			m_persisters.SaveAll();
		}

		m_transitionManager.AddTransition(m_puzzleParents[m_curPuzzleParent].m_transitionable, m_parentDisappearId);
		// Flips the index, 0 to 1 or 1 to 0, so the next line targets the incoming parent.
		m_curPuzzleParent = 1- m_curPuzzleParent;
        m_transitionManager.AddTransition(m_puzzleParents[m_curPuzzleParent].m_transitionable, m_parentAppearId);
		// Moving the incoming parent to last sibling draws it above the outgoing one.
		m_puzzleParents[m_curPuzzleParent].transform.SetAsLastSibling();
		m_puzzleParents[m_curPuzzleParent].SetPuzzleParent();
		m_shouldFlush = true;
		return true;
	}

	void Update () {
		m_transitionManager.UpdateTransitions();
		// The flag is cleared in the same step, so the outgoing parent (index 1 minus current) is
		// flushed once.
		if (!m_transitionManager.IsPlaying() && m_shouldFlush) {
            if (GameConstants.IS_DEBUG_MODE) {
                print("flush puzzle parent");
            }
			m_shouldFlush = false;
			m_puzzleParents[1-m_curPuzzleParent].FlushPuzzleEntities();
		}
	}

	#region IViewListener implementation
	public void OnDidAppear ()
	{

	}

	public void OnWillAppear ()
	{
		m_puzzleParents[m_curPuzzleParent].WillShowRoot(true);
	}

	public void OnDidDisappear ()
	{
		
	}

	public void OnWillDisappear ()
	{
		m_puzzleParents[m_curPuzzleParent].WillShowRoot(false);
	}
	#endregion
}
