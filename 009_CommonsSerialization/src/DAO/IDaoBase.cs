/*
 * Declares a Guid-keyed contract to fetch, save, identify and check stored objects.
 */
using System;

namespace Commons.Serialization.DAO
{
    public interface IDaoBase<T>
    {
        T Get(Guid id);
        Guid Save(T value);
        Guid GetId(T value);
        bool Exists(Guid id);
    }
}
