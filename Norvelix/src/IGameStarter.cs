/*
 * Controllers get the starter in InitGameController before StartGameController; the starter
 * supplies the engine and controllers by type.
 */
namespace Norvelix
{
    public interface IGameController
    {
        void InitGameController(IGameStarter gameStarter);
        void StartGameController();
    }

    public interface IGameStarter
    {
        GameEngine GetGameEngine();
        T GetController<T>() where T : class;
    }
}
