/*
 * Adapts a pair of delegates so a grid cell reads and writes its value through caller-supplied
 * code. GetValue calls the getter. SetValue casts the new value to T, hands it to the setter,
 * raises ValueChanged and then notifies the grid's controller, and it does this only when the
 * value differs from the getter's current result.
 */
using System;
using SourceGrid3;
using SourceGrid3.Cells.Models;

namespace Commons.SourceGridExtensions.Cells.Models;

public class DelegateModel<T> : IValueModel
{
    /// <summary>
    /// Used when a constructor receives a null getter, so GetValue then returns null.
    /// </summary>
    private static readonly GetDelegate NoGet = () => null;

    /// <summary>
    /// Used when a constructor receives a null setter, so SetValue then discards the value.
    /// </summary>
    private static readonly SetDelegate NoSet = _ => { };

    private readonly GetDelegate _get;
    private readonly SetDelegate _set;

    public DelegateModel(GetDelegate get) : this(get, null)
    {
    }

    public DelegateModel(SetDelegate set) : this(null, set)
    {
    }

    public DelegateModel(GetDelegate get, SetDelegate set)
    {
        this._get = get ?? NoGet;
        this._set = set ?? NoSet;
    }

    public delegate object GetDelegate();

    public delegate void SetDelegate(T value);

    private readonly object _eventLock = new object();
    public event EventHandler<ValueChangedEventArgs> ValueChanged;

    public object GetValue(CellContext cellContext)
    {
        return this._get();
    }

    public void SetValue(CellContext cellContext, object pValue)
    {
        // A null value returns at once, with no setter call, no event and no grid notification.
        if (pValue == null)
        {
            return;
        }

        // Setting 5 when the getter already returns 5 does nothing. A value that is not a T makes
        // the casts below throw.
        if (!Equals(pValue, this._get()))
        {
            this._set((T)pValue);
            this.FireValueChanged((T)pValue);
            cellContext.Grid?.Controller.OnValueChanged(cellContext, EventArgs.Empty);
        }
    }

    private void FireValueChanged(T value)
    {
        if (this.ValueChanged != null)
        {
            EventHandler<ValueChangedEventArgs> handler;
            // The handler is copied under the lock and then invoked outside it, so subscribers run
            // without the lock held.
            lock (this._eventLock)
            {
                handler = this.ValueChanged;
            }

            handler?.Invoke(this, new ValueChangedEventArgs(value));
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public T Value { get; private set; }

        public ValueChangedEventArgs(T value)
        {
            this.Value = value;
        }
    }
}
