/*
 * Persisters get Init with GamePersisters and a serializer, then save or reset through one;
 * generic ones expose a model.
 */
using Norvelix;

namespace Norvelix
{
    public interface IGenericPersister<T>
    {
        T GetModel();
    }

    public interface IPersister
    {
        void Save(IDataSerializer serializer);
        void Reset(IDataSerializer serializer);
        void Init(GamePersisters persisters, IDataSerializer serializer);
    }
}
