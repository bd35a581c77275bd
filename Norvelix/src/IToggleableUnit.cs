/*
 * Toggleable unit, plus the ISystem contract that engine systems such as LAStoreManager implement:
 * init, start and scene change.
 */
namespace Norvelix
{
    public interface IToggleableUnit
    {
        void SetToggle();

        bool ToggleFlag();
    }

    public interface ISystem
    {
        void InitSystem(GameEngine gameEngine);
        void StartSystem();
        void OnChangeScene(int index);
    }
}
