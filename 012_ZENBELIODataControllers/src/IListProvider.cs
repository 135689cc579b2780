/*
 * A changeable source of T values, enumerable through Values, with Add, Remove and a
 * ProviderValuesChanged event.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Controllers
{
    public interface IListProvider<T>
    {
        IEnumerable<T> Values { get; }

        void Add(T _item);
        void Remove(T _item);

        event EventHandler ProviderValuesChanged;
    }
}
