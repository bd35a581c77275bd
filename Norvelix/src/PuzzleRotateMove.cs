/*
 * A puzzle that slides an image sideways while a RotateOnSwipeUnit is turned: each rotation delta
 * shifts the image's x, clamped to m_maxLeft..m_maxRight. When a swipe ends, the position is
 * tested against m_targetPos and the result is stored in the generator data. The puzzle entity
 * then rechecks all generators, and a sound is chosen. No IPuzzleChecker is involved, so IsBusy is
 * always false and updates do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix {
  public class PuzzleRotateMove : MonoBehaviour, IPuzzleGenerator, IRotationalProcessor {
    public PuzzleGeneratorData m_puzzleGeneratorData;
    public Image m_moveableImg;
    public RotateOnSwipeUnit m_swipeUnit;
    public float m_maxLeft;
    public float m_maxRight;
    public float m_targetPos;
    public SfxComponent m_sfxPartlySolved;
    public SfxComponent m_sfxAllSolved;
    PuzzleEntity m_puzzleEntity;

    public PuzzleGeneratorData GetPuzzleGeneratorData() {
      return m_puzzleGeneratorData;
    }

    public void SetPuzzleGeneratorData(PuzzleGeneratorData data) {
      m_puzzleGeneratorData = data;
    }

    public void Init(PuzzleEntity puzzleEntity) {
      m_puzzleEntity = puzzleEntity;
      // The swipe unit reports ProcessRotating and ProcessEndRotate back to this object.
      m_swipeUnit.Setup(this, puzzleEntity);
     
      AudioManager audioManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>();
      if (null != m_sfxPartlySolved) {
        m_sfxPartlySolved.Setup(audioManager);
      }
      if (null != m_sfxAllSolved) {
        m_sfxAllSolved.Setup(audioManager);
      }
    }

    public void OnDoneInitAll() {
      
    }

    public void UpdatePuzzleGenerator() {
    }

    public bool IsBusy() {
      return false;
    }

    public void Setup(IPuzzleChecker puzzleChecker, IPuzzleProgressChecker progressChecker, PuzzleEntity puzzleEntity) {
      
    }

    public void ProcessRotating(RotateOnSwipeUnit unit, float deltaRotation) {
      // Once solved, further swipes neither move the image nor retest it.
      if (m_puzzleGeneratorData.m_hasSolved) {
        return;
      }

      MoveObject(deltaRotation);
    }

    public void ProcessEndRotate(RotateOnSwipeUnit unit) {
      if (m_puzzleGeneratorData.m_hasSolved) {
        return;
      }

      ForceSolve();
    }

    void MoveObject(float deltaRot) {
      Vector2 curPos = m_moveableImg.rectTransform.anchoredPosition;
      // Rotation degrees are used directly as x units, so a delta of 15 moves x by 15 before
      // clamping.
      curPos.x += deltaRot;
      curPos.x = Mathf.Clamp(curPos.x, m_maxLeft, m_maxRight);
      m_moveableImg.rectTransform.anchoredPosition = curPos;
    }

    void ForceSolve() {
      // Only x counts, because y is copied from the current position. Solved means closer than 10:
      // with a target of 200, x 191 passes and x 189 fails.
      m_puzzleGeneratorData.m_hasSolved = Vector2.Distance(m_moveableImg.rectTransform.anchoredPosition, new Vector2(m_targetPos, m_moveableImg.rectTransform.anchoredPosition.y)) < 10;
      m_puzzleEntity.CheckPuzzleGeneratorsHaveSolved();

      // The all-solved sound wins. The partial sound plays only when this puzzle is solved and
      // some other puzzle is not.
      if (m_puzzleEntity.HasAllPuzzleEntitiesSolved()) {
        if (null != m_sfxAllSolved) {
          m_sfxAllSolved.Play();
        }
      } else if (m_puzzleGeneratorData.m_hasSolved && null != m_sfxPartlySolved) {
        m_sfxPartlySolved.Play();
      }
    }

    public void SkipPuzzle() {
      // Snapping x to the target makes the distance zero, so ForceSolve marks the puzzle solved.
      m_moveableImg.rectTransform.anchoredPosition = new Vector2(m_targetPos, m_moveableImg.rectTransform.anchoredPosition.y);
      ForceSolve();
    }
  }
}
