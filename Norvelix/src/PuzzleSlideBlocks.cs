/*
 * Builds a slide-block puzzle from a configured list of processor objects, then hands per-frame
 * updates and busy checks to the puzzle checker on the same GameObject. Init takes the
 * ISlideBlocksProcessor on each entry of m_processorObjs and calls its Setup. Processors that also
 * implement IPuzzleSolveCondition are passed to the checker's Setup. Init must therefore run
 * before UpdatePuzzleGenerator or IsBusy, which both use m_puzzleChecker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleSlideBlocks : MonoBehaviour, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;
        public List<GameObject> m_processorObjs = new List<GameObject>();
        private IPuzzleChecker m_puzzleChecker;
        private List<ISlideBlocksProcessor> m_processors = new List<ISlideBlocksProcessor>();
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
            var solveConditions = new List<IPuzzleSolveCondition>();
            for(int i = 0; i < m_processorObjs.Count; i++) 
            {
                var processor = m_processorObjs[i].GetComponent<ISlideBlocksProcessor>();
                if(null != processor) 
                {
                    m_processors.Add(processor);
                    processor.Setup(puzzleEntity);
                }
                // When the object has no processor the cast also yields null, so that object adds
                // neither a processor nor a solve condition.
                var solveCondition = (processor as IPuzzleSolveCondition);
                if(null != solveCondition) 
                {
                    solveConditions.Add(solveCondition);
                }
            }
            // The RequireComponent attribute on the class keeps a PuzzleChecker on this
            // GameObject, and here it is looked up through its interface.
            m_puzzleChecker = GetComponent<IPuzzleChecker>();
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
