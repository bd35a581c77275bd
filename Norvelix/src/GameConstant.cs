/*
 * Shared enums and interfaces for swipe axes, toggles, inventory, dragging, visibility, language,
 * purchases, diary and slide-block puzzle units. An ISlideBlocksUnit is set up by an
 * ISlideBlocksProcessor with a grid row and column, then reports its slide data, state and size
 * back to it.
 */
namespace Norvelix
{
    public enum SwipeAxis
    {
        Horizontal,
        Vertical,
        Both,
        /// <summary>
        /// -1 keeps None outside the 0 to 2 range used by the real axes.
        /// </summary>
        None = -1
    }

    public interface IToggleListener
    {
        void SetupToggleListener();
        void OnSetToggle(bool isOn);
    }

    public interface IInventoryListener
    {
        void OnAddInventory(AddInventoryEvent ev);
        /// <summary>
        /// Gets a notification id rather than the inventory item itself.
        /// </summary>
        void OnWrongInventory(string incorrectNotifId);
    }

    public interface IDragMoveListener
    {
        void SetupDragMoveListener(GameEngine gameEngine);
        void HasDragMoveSolved(bool hasSolved);
    }

    public interface IVisibilityCondition
    {
        bool CanVisible();
    }

    public interface ISelectLangListener
    {
        void OnChangeLang(string langId);
    }

    public interface ISuccessTransactionProcessor
    {
        void Process(string productId);
    }

    public interface IDiaryView
    {
        void SetupDiary(IGameStarter gameStarter);
        void ShowDiary(string id);
        void ShowLastDiary();
    }

    public interface ISlideBlocksUnit
    {
        void Setup(ISlideBlocksProcessor processor, int r, int c);
        SlideBlocksData GetSlideBlocksData();
        bool IsSliding();
        bool IsPivot();
        void SetSlideTo(SlideBlocksData newPlace);
        bool IsPlacedCorrectly();
        UnityEngine.Vector2 GetSize();
        /// <summary>
        /// Unlike SetSlideTo, this also takes the position the unit slides from.
        /// </summary>
        void SetSlideFrom(SlideBlocksData newPlace, UnityEngine.Vector2 fromPos);
        void Reset();

        void ForceSolve();
    }
}
