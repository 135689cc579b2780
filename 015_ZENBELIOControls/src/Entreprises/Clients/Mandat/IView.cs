/*
 * A view that raises property-change notifications, carries update flags and marshals calls
 * through InvokeRequired and Invoke, like a Windows Forms Control.
 */
using System.ComponentModel;

namespace ZENBELIO.Controls.Entreprises.Clients.Mandat
{
    public interface IView : INotifyPropertyChanged
    {
        bool AllowUpdate { get; }
        bool IsUpdating { get; set; }
        bool InvokeRequired { get;  }
        object Invoke(System.Delegate method);
    }
}
