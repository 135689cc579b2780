/*
 * A disposable controller holding a Model of type T, with HasModel, an AllowChangesFromUI flag and
 * a ModelChanged event.
 */
using System;

namespace ZENBELIO.Data.Controllers
{
    public interface IController<T> : IDisposable
    {
        T Model { get; set; }
        bool HasModel { get; }        
        bool AllowChangesFromUI { get; }
        event EventHandler ModelChanged;
    }
}
