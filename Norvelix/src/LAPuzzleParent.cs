/*
 * Builds and switches the puzzle entities of the current scene. InitPuzzleParent caches systems
 * and must run before SetPuzzleParent, which creates one prefab for each persisted
 * PuzzleEntityData (skipping solved entries that are not always accessible) and marks the scene as
 * opened in MapData. The first entry is shown at once; SwitchPuzzleEntity later swaps the shown
 * entity by queuing appear and disappear transitions, which Update advances each frame. Solved
 * notices go out to every other entity, and FlushPuzzleEntities tears everything down.
 */
using Norvelix;
using UnityEngine;
using System.Collections.Generic;

public class LAPuzzleParent : MonoBehaviour, IPuzzleController
{
    /// <summary>
    /// Shared by every switch; CanInteract and SwitchPuzzleEntity refuse to act while it is still
    /// playing.
    /// </summary>
    ITransitionManager m_transitionManager = new TransitionManagerParallel();
    /// <summary>
    /// Transition ids passed with each AddTransition call: appear for the incoming entity,
    /// disappear for the outgoing one.
    /// </summary>
    const string m_appearPuzzleId = "OnAppearPuzzle";
    const string m_disappearPuzzleId = "OnDisappearPuzzle";

    public ITransitionable m_transitionable;
    IGameStarter m_gameStarter;
    GamePersisters m_persisters;
    /// <summary>
    /// Keyed by PuzzleEntityData id; holds only the entities that passed the solved check in
    /// PopulatePuzzleEntity.
    /// </summary>
    Dictionary<string, PuzzleEntity> m_puzzleEntities = new Dictionary<string, PuzzleEntity>();
    PuzzleEntity m_curShownPuzzleEntity;
    InventoryController m_inventoryController;
    LAPuzzleController m_container;
    CameraManager m_cameraManager;

    /// <summary>
    /// Set once any entry is populated and cleared by FlushPuzzleEntities; gates the transition
    /// updates in Update.
    /// </summary>
    bool m_isActive;

    /// <summary>
    /// Applies the same two guards that SwitchPuzzleEntity checks before switching.
    /// </summary>
    public bool CanInteract()
    {
        if (m_transitionManager.IsPlaying())
        {
            return false;
        }
        else if (null != m_curShownPuzzleEntity && m_curShownPuzzleEntity.IsBusy())
        {
            print(m_curShownPuzzleEntity.m_puzzleEntityData.m_id + " is busy");
            return false;
        }
        return true;
    }

    public void InitPuzzleParent(IGameStarter gameStarter, LAPuzzleController container)
    {
        // GetComponent returns null when no ITransitionable is attached to this GameObject.
        m_transitionable = GetComponent<ITransitionable>();

        m_gameStarter = gameStarter;
        var engine = gameStarter.GetGameEngine();
        m_persisters = engine.GetSystem<GamePersisters>();
        m_cameraManager = engine.GetSystem<CameraManager>();
        m_inventoryController = gameStarter.GetController<InventoryController>();
        m_container = container;
    }

    public void SetPuzzleParent()
    {
        // Does nothing when no LASceneData is stored.
        var sceneData = m_persisters.GetData<LASceneData>();
        if (sceneData != null)
        {
            var puzzleEntitiesData = sceneData.m_puzzleEntitiesData;
            // The index i is passed so that only the first persisted entry is shown at the start.
            for (int i = 0; i < puzzleEntitiesData.Count; ++i)
            {
                PopulatePuzzleEntity(puzzleEntitiesData[i], i);
            }

            // Runs only after the loop has created every entity.
            foreach (var pair in m_puzzleEntities)
            {
                pair.Value.OnCompleteInitPuzzles();
            }

            var mapData = m_persisters.GetData<MapData>();
            // Adds the scene id only once; reopening the same scene leaves the list unchanged.
            if (!mapData.m_openedSceneIds.Contains(sceneData.m_sceneId))
            {
                mapData.m_openedSceneIds.Add(sceneData.m_sceneId);
            }
        }
    }

    public bool SetNextScene(string sceneId)
    {
        // Hides the inventory before the container takes over the scene change; the bool result
        // comes from the container.
        m_inventoryController.ShowInventory(false, true);
        return m_container.SetNextScene(sceneId);
    }

    public void NotifyOtherPuzzleGenHasSolved(string puzzleId, string puzzleGenId)
    {
        // The source entity itself is skipped; every other loaded entity is told which generator
        // of puzzleId has solved.
        foreach (var entity in m_puzzleEntities)
        {
            if (entity.Key != puzzleId)
            {
                entity.Value.SetOtherPuzzleGeneratorSolved(puzzleId, puzzleGenId);
            }
        }
    }

    public bool SwitchPuzzleEntity(string id)
    {
        if (m_transitionManager.IsPlaying())
        {
            return false;
        }
        else if (null != m_curShownPuzzleEntity && m_curShownPuzzleEntity.IsBusy())
        {
            print(m_curShownPuzzleEntity.m_puzzleEntityData.m_id + " is busy");
            return false;
        }

        PuzzleEntity entity = null;

        if (m_puzzleEntities.TryGetValue(id, out entity))
        {
            // Refuses an entity that is loaded but has been solved since, unless it is always
            // accessible.
            if (entity.m_puzzleEntityData.m_hasSolved && !entity.m_puzzleEntityData.m_isAlwaysAccessible)
            {
                return false;
            }
            else
            {
                // The old entity hides and the new one shows first, then both transitions are
                // queued together.
                if (null != m_curShownPuzzleEntity)
                {
                    m_curShownPuzzleEntity.WillHidePuzzle();
                }
                entity.WillShowPuzzle();

                m_transitionManager.AddTransition(entity.GetTransitionable(), m_appearPuzzleId);
                if (null != m_curShownPuzzleEntity)
                {
                    m_transitionManager.AddTransition(m_curShownPuzzleEntity.GetTransitionable(), m_disappearPuzzleId);
                }

                // In Unity UI the last sibling renders on top, so the incoming entity draws over
                // the outgoing one during the transition.
                entity.transform.SetAsLastSibling();
                m_curShownPuzzleEntity = entity;
                // The inventory is hidden on every successful switch.
                m_inventoryController.ShowInventory(false, false);

                return true;
            }
        }
        else
        {
            return false;
        }
    }

    void PopulatePuzzleEntity(PuzzleEntityData data, int index)
    {
        // For example, an entry with m_hasSolved true and m_isAlwaysAccessible false gets no
        // prefab and no dictionary key, so HasPuzzleSolved later reports true for it.
        if (data.m_hasSolved && !data.m_isAlwaysAccessible)
        {
            return;
        }

        // The prefab is loaded from "lapuzzleprefabs/" plus m_prefabName under a Resources folder.
        GameObject entityView = Instantiate(Resources.Load("lapuzzleprefabs/" + data.m_prefabName)) as GameObject;
        // Passing false keeps the prefab's local layout instead of its world position.
        entityView.transform.SetParent(transform, false);
        entityView.name = data.m_prefabName;

        // Every entity starts inactive; only the one at index 0 is activated here.
        entityView.SetActive(false);

        var entity = entityView.GetComponent<PuzzleEntity>();
        // A GameObject without a PuzzleEntity component stays as an inactive child and is not
        // tracked.
        if (entity)
        {
            entity.InitPuzzleEntity(m_gameStarter, data, this);

            // Dictionary.Add throws on a duplicate key, so the ids across entries must be unique.
            m_puzzleEntities.Add(entity.GetPuzzleEntityData().m_id, entity);

            if (index == 0)
            {
                entityView.SetActive(true);

                m_curShownPuzzleEntity = entity;
                m_curShownPuzzleEntity.WillShowPuzzle();
                m_transitionManager.AddTransition(entity.GetTransitionable(), m_appearPuzzleId);
            }
            else
            {
                // Placing the entity as first sibling draws it beneath the shown entity.
                entity.transform.SetAsFirstSibling();
            }
        }

        // Set even when the prefab lacks a PuzzleEntity.
        m_isActive = true;
    }

    /// <summary>
    /// Returns nothing; it tells every other loaded entity that puzzleId is solved.
    /// </summary>
    public void CheckAllPuzzleSolved(string puzzleId)
    {
        foreach (var entity in m_puzzleEntities)
        {
            if (entity.Key != puzzleId)
            {
                entity.Value.SetPuzzleEntitySolved(puzzleId);
            }
        }
    }

    public bool HasPuzzleSolved(string puzzleId)
    {
        // Defaults to true, so an id with no loaded entity, such as one skipped as solved, counts
        // as solved.
        bool hasSolved = true;
        PuzzleEntity entity;

        if (m_puzzleEntities.TryGetValue(puzzleId, out entity))
        {
            hasSolved = entity.GetPuzzleEntityData().m_hasSolved;
        }

        return hasSolved;
    }

    public bool HasAllPuzzleSolved()
    {
        bool hasAllSolved = true;

        // Reads persisted data rather than m_puzzleEntities, so entries skipped at load still
        // count; a single unsolved entry makes the result false.
        var sceneData = m_persisters.GetData<LASceneData>();
        var puzzleEntitiesData = sceneData.m_puzzleEntitiesData;

        for (int i = 0; i < puzzleEntitiesData.Count; ++i)
        {
            if (!puzzleEntitiesData[i].m_hasSolved)
            {
                hasAllSolved = false;
            }
        }

        return hasAllSolved;
    }

    void Update()
    {
        if (m_isActive)
        {
            m_transitionManager.UpdateTransitions();
        }
    }


    public void FlushPuzzleEntities()
    {
        // Stops Update from advancing transitions before the queue is cleared and the entities are
        // destroyed.
        m_isActive = false;
        m_transitionManager.Clear();

        foreach (var entity in m_puzzleEntities)
        {
            // Each entity gets WillHidePuzzle before its GameObject is destroyed.
            entity.Value.WillHidePuzzle();
            Destroy(entity.Value.gameObject);
        }

        m_puzzleEntities.Clear();
    }

    public void WillShowRoot(bool isShow)
    {
        // Hiding closes the inventory first; showing leaves the inventory as it is.
        if (!isShow)
        {
            m_inventoryController.ShowInventory(false, true);
        }

        m_inventoryController.ShowHud(isShow);
        m_cameraManager.ShowParticleCamera(isShow);

        // Only the entity currently shown is told to show or hide; the others are left alone.
        foreach (var entity in m_puzzleEntities)
        {
            if (isShow)
            {
                if (m_curShownPuzzleEntity == entity.Value)
                {
                    entity.Value.WillShowPuzzle();
                }
            }
            else
            {
                if (m_curShownPuzzleEntity == entity.Value)
                {
                    entity.Value.WillHidePuzzle();
                }
            }
        }
    }
}
