/*
 * Generic save, load, exists and delete contract for path-keyed data.
 */
namespace Norvelix
{
    public interface IDataSerializer
    {
        void Save<T>(T data, string path);
        T Load<T>(string path);
        bool Exists(string path);
        void Delete(string path);
    }
}
