/*
 * Collects the jigsaw pieces of a puzzle, sets each one up, and hands those that are solve
 * conditions to the IPuzzleChecker on the same object, which then decides playability and solving.
 * Pieces call Process after a drop to get a sound; updates and busy state are forwarded to the
 * checker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class PuzzleJigsaw : MonoBehaviour, IPuzzleGenerator
	{
		public PuzzleGeneratorData m_puzzleGeneratorData;
		List<IPuzzleJigsawUnit> m_jigsawUnits = new List<IPuzzleJigsawUnit>();
		IPuzzleChecker m_puzzleChecker;
		public SfxComponent m_sfxComponent;
		public List<GameObject> m_jigsawObjects = new List<GameObject>();
		public bool m_shouldLockIfHeadStart = true;

		/// <summary>
		/// Returns false with no sound when the checker disallows play.
		/// </summary>
		public bool Process(){
			if(!m_puzzleChecker.CanPlay()){
				return false;
			}
			if(null != m_sfxComponent){
				m_sfxComponent.Play();
			}
			return true;
		}

		public PuzzleGeneratorData GetPuzzleGeneratorData(){
			return m_puzzleGeneratorData;
		}
		public void SetPuzzleGeneratorData(PuzzleGeneratorData data){
			m_puzzleGeneratorData = data;
		}

		public void Init(PuzzleEntity puzzleEntity){
			if(null != m_sfxComponent){
				m_sfxComponent.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
			}
			List<IPuzzleSolveCondition> solveConditions = new List<IPuzzleSolveCondition>();
			// With no listed objects, every piece component under this object is used; listed
			// objects lacking one are skipped.
			if(0 == m_jigsawObjects.Count){
				IPuzzleJigsawUnit[] units = GetComponentsInChildren<IPuzzleJigsawUnit>();
				for(int i = 0; i < units.Length; i++){
					units[i].Setup(this, m_shouldLockIfHeadStart);
					IPuzzleSolveCondition solveCondition = units[i] as IPuzzleSolveCondition;
					if(null != solveCondition){
						solveConditions.Add(solveCondition);
					}
				}
			}else{
				for(int i = 0; i < m_jigsawObjects.Count; i++){
					IPuzzleJigsawUnit unit = m_jigsawObjects[i].GetComponent<IPuzzleJigsawUnit>();
					if(null != unit){
						m_jigsawUnits.Add(unit);
						unit.Setup(this, m_shouldLockIfHeadStart);
						IPuzzleSolveCondition solveCondition = unit as IPuzzleSolveCondition;
						if(null != solveCondition){
							solveConditions.Add(solveCondition);
						}
					}
				}
			}
			// The checker is set up only after all pieces, so it receives the full list of
			// conditions.
			m_puzzleChecker = GetComponent<IPuzzleChecker>();
			m_puzzleChecker.Setup(puzzleEntity, this, solveConditions);
		}
		public void OnDoneInitAll(){

		}
		public void UpdatePuzzleGenerator(){
			m_puzzleChecker.UpdatePuzzleChecker();
		}
		public bool IsBusy(){
			return m_puzzleChecker.IsBusy();
		}
	}
}
