/*
 * Builds a number lock from its NumberLockUnits, each a solve condition of the shared puzzle
 * checker. A unit calls Process on each tap. Process returns true, after playing the tap sound,
 * only while the checker allows play, and only then does the unit advance its digit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleNumberLock : MonoBehaviour, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;
        private IPuzzleChecker m_puzzleChecker;
        public SfxComponent m_sfxNumberTap;
        public List<NumberLockUnit> m_units = new List<NumberLockUnit>();

        public bool Process()
        {
            // A false result leaves the digit unchanged, so taps made while the checker blocks
            // play are ignored.
            if (m_puzzleChecker.CanPlay())
            {
                if(null != m_sfxNumberTap)
                {
                    m_sfxNumberTap.Play();
                }
                return true;
            }
            return false;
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
            List<IPuzzleSolveCondition> conditions = new List<IPuzzleSolveCondition>();
            for (int i = 0; i < m_units.Count; i++)
            {
                m_units[i].Setup(this);
                conditions.Add(m_units[i]);
            }

            // Unit setup never calls Process, so fetching the checker after the units still
            // happens before any tap can reach Process.
            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            m_puzzleChecker.Setup(puzzleEntity, this, conditions);

            if(null != m_sfxNumberTap)
            {
                m_sfxNumberTap.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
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
    }
}
