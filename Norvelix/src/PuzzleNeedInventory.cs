/*
 * A puzzle solved by using one matching inventory item, which registers itself as its own only
 * solve condition with the required checker. CheckSelectedInventory tests the selected item
 * against the accepted ids, and a match marks the puzzle solved. Otherwise it plays the optional
 * unsolved sound and transition and, when nothing is selected, shows the unsolved story text if
 * one is set. Init must run before any check, since it resolves the controllers and the optional
 * feedback objects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class PuzzleNeedInventory : MonoBehaviour, IPuzzleSolveCondition, IPuzzleGenerator
	{
		public PuzzleGeneratorData m_puzzleGeneratorData;

		public List<string> m_inventoryIds = new List<string>();
		public List<ExceptionalNeedInventory> m_exceptionalInventories = new List<ExceptionalNeedInventory>();

        private InventoryController m_inventoryController;
		private IPuzzleChecker m_puzzleChecker;
		/// <summary>
		/// Set only by a successful check and not cleared anywhere in this class, so the puzzle
		/// stays solved.
		/// </summary>
		private bool m_hasInventoryUsed;
		private AudioManager m_audioManager;

		public SfxComponent m_sfxUnsolved;

		public GameObject m_unsolvedTransitionableObjects;
		private ITransitionable m_unsolvedTransitionable;

		private StoryTextController m_storyTextController;
		public string m_unsolvedTextId;

		public bool HasSolved()
		{
			return m_hasInventoryUsed;
		}

		public void ForceSolve()
		{
			
		}

		public PuzzleGeneratorData GetPuzzleGeneratorData()
		{
			return m_puzzleGeneratorData;
		}

		public void SetPuzzleGeneratorData(PuzzleGeneratorData data)
		{
			m_puzzleGeneratorData = data;
		}

		public void Init(PuzzleEntity puzzleEntity) 
		{
			m_inventoryController = puzzleEntity.GetGameStarter().GetController<InventoryController>();
            m_storyTextController = puzzleEntity.GetGameStarter().GetController<StoryTextController>();
			
			m_puzzleChecker = GetComponent<IPuzzleChecker>();
			m_puzzleChecker.Setup(puzzleEntity, this, (new List<IPuzzleSolveCondition>{this}));

			m_audioManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>();

			if (null != m_sfxUnsolved)
			{
				m_sfxUnsolved.Setup(m_audioManager);
			}

			if (null != m_unsolvedTransitionableObjects)
			{
				m_unsolvedTransitionable = m_unsolvedTransitionableObjects.GetComponent<ITransitionable>();
			}
			
				
		}

		public void OnDoneInitAll()
		{

		}

		public void UpdatePuzzleGenerator() 
		{
			m_puzzleChecker.UpdatePuzzleChecker();
		}

		public bool IsBusy()
		{
			return m_puzzleChecker.IsBusy();
		}

		public void CheckSelectedInventory()
        {
			// Stops while the checker does not allow play.
			if (!m_puzzleChecker.CanPlay())
			{
				print("has used inventory, no need to check anymore");
				return;
			}
            // Any non-empty match result counts as a successful use.
            if (!string.IsNullOrEmpty(m_inventoryController.MatchSelectedInventory(m_inventoryIds, m_exceptionalInventories, false)))
			{
				m_hasInventoryUsed = true;
				return;
			}
			
			if (null != m_sfxUnsolved)
			{
				m_sfxUnsolved.Play();
			}

			if (null != m_unsolvedTransitionable)
			{
				m_unsolvedTransitionable.SetPlay(GameConstants.ON_UNSOLVED_TRANSITION_ID);
			}

            // The story text appears only when no item is selected, so a wrong item gets just the
            // sound and transition.
            if (string.IsNullOrEmpty(m_inventoryController.GetSelectedInventory()) && !string.IsNullOrEmpty(m_unsolvedTextId))
            {
                m_storyTextController.ShowStoryText(m_unsolvedTextId);
            }
        }

	}
}
