/*
 * An item pickup puzzle: OnPick gives the configured inventory item once, plays a sound and then
 * counts as solved. If the checker cannot play when all puzzles finish initializing, it subscribes
 * to solved events from its entity; a later solved event whose id is in m_autoPickOnSolvedIds
 * picks the item automatically if play is allowed by then.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class PuzzlePickInventory : MonoBehaviour, IObserver, IPuzzleSolveCondition, IPuzzleGenerator, IGenericObserver<OnSolvedPuzzleGeneratorEvent>, IGenericObserver<OnSolvedPuzzleEntityEvent>
	{
		/// <summary>
		/// Sound id used when no SfxComponent is assigned.
		/// </summary>
		const string m_defaultSfxId = "item_inventory";
		public PuzzleGeneratorData m_puzzleGeneratorData;
		public InventoryUnitData m_inventoryData;
		public List<string> m_autoPickOnSolvedIds = new List<string>();
		InventoryController m_inventoryController;
		IPuzzleChecker m_puzzleChecker;
		bool m_hasInventoryPicked;
		PuzzleEntity m_puzzleEntity;
		AudioManager m_audioManager;
		public SfxComponent m_sfxComponent;


		public bool HasSolved(){
			return m_hasInventoryPicked;
		}

		public void ForceSolve(){
			
		}

		public PuzzleGeneratorData GetPuzzleGeneratorData(){
			return m_puzzleGeneratorData;
		}
		public void SetPuzzleGeneratorData(PuzzleGeneratorData data){
			m_puzzleGeneratorData = data;
		}

		public void Init(PuzzleEntity puzzleEntity){
			m_puzzleEntity = puzzleEntity;
			m_inventoryController = puzzleEntity.GetGameStarter().GetController<InventoryController>();
			m_puzzleChecker = GetComponent<IPuzzleChecker>();
			m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>{this});
			m_audioManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>();
			if(null != m_sfxComponent){
				m_sfxComponent.Setup(m_audioManager);
			}
		}
		public void OnDoneInitAll(){
			// Subscribing happens only here, so an item playable from the start relies on OnPick
			// being called directly.
			if(!m_puzzleChecker.CanPlay()){
				m_puzzleEntity.AddPuzzleObserver(this);
			}
		}
		public void UpdatePuzzleGenerator(){
			m_puzzleChecker.UpdatePuzzleChecker();
		}
		public bool IsBusy(){
			return m_puzzleChecker.IsBusy();
		}

		public void ReceiveMessage(OnSolvedPuzzleEntityEvent ev){
			OnPuzzleSolved(ev.m_puzzleId);
		}
		public void ReceiveMessage(OnSolvedPuzzleGeneratorEvent ev){
			OnPuzzleSolved(ev.m_puzzleGeneratorId);
		}

		void OnPuzzleSolved(string id){
			// Events arriving while play is still disallowed are ignored and not retried.
			if(m_puzzleChecker.CanPlay()){
				bool isAutoPick = false;
				for(int idx = 0; idx < m_autoPickOnSolvedIds.Count; idx++){
					if(id == m_autoPickOnSolvedIds[idx]){
						print("auto pick inventory");
						isAutoPick = true;
						break;
					}
				}
				if(isAutoPick){
					OnPick();
				}
			}
		}

		public void OnPick(){
			if(!m_puzzleChecker.CanPlay() || m_hasInventoryPicked){
				print("return pick puzzle");
				return;
			}
			if(null != m_sfxComponent){
				m_sfxComponent.Play();
			}else{
				m_audioManager.GetSfxManager().PlaySound(m_defaultSfxId, 1, false, null);
			}
			// The flag makes any later call return early, so the item is added only once.
			m_hasInventoryPicked = true;
			m_inventoryController.AddInventory(m_inventoryData, true);
		}
	}
}
