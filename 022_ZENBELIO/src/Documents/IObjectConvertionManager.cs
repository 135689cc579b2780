/*
 * Contract registering and looking up string conversions per type in both directions;
 * SetConverters<T> supplies a typed pair, while the getters return untyped ones by Type.
 */
using System;

namespace ZENBELIO.Documents
{
    public interface IObjectConvertionManager
    {
        ObjectConvertionManager.FromStringConvertion GetConvertFromString(Type type);
        ObjectConvertionManager.ToStringConvertion GetConvertToString(Type type);
        void SetConverters<T>(ObjectConvertionManager.FromStringConvertion<T> fromStringConvertion, ObjectConvertionManager.ToStringConvertion<T> toStringConvertion);
    }
}
