/*
 * Runs a puzzle of inventory slots. Init fetches the inventory controller, sets up every slot with
 * it and this generator, and registers the slots as solve conditions with the required checker.
 * Updates and the busy state are delegated to the checker.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class PuzzleMatchInventories : MonoBehaviour, IPuzzleGenerator
	{
		public PuzzleGeneratorData m_puzzleGeneratorData;

		public List<MatchInventoryUnit> m_matchUnits = new List<MatchInventoryUnit>();

		private IPuzzleChecker m_puzzleChecker;

		/// <summary>
		/// Changes no state; slots call it on each tap as a gate before acting.
		/// </summary>
		public bool Process()
		{
			return m_puzzleChecker.CanPlay();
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
			InventoryController inventoryController = puzzleEntity.GetGameStarter().GetController<InventoryController>();
			
			m_puzzleChecker = GetComponent<IPuzzleChecker>();

			List<IPuzzleSolveCondition> solveConditions = new List<IPuzzleSolveCondition>();
			for (int i = 0; i < m_matchUnits.Count; i++)
			{
				m_matchUnits[i].Setup(this, inventoryController, puzzleEntity);
				solveConditions.Add(m_matchUnits[i]);
			}


			m_puzzleChecker.Setup(puzzleEntity, this, solveConditions);			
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
	}
}
