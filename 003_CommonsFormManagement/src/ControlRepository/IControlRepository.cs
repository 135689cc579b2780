/*
 * Declares a registry of controls of type TReturn. Register adds a control type, optionally under
 * a key type T and with a display name. Get returns the control for a key given generically or as
 * a Type, and one overload takes createNew.
 */
namespace Commons.FormManagement.ControlRepository
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    #endregion

    public interface IControlRepository<TReturn>
        where TReturn : Control
    {
        void Register<TControl>() where TControl: TReturn;

        void Register<T, TControl>() where TControl: TReturn;
        
        void Register<TControl>(string displayName) where TControl: TReturn;
        
        void Register<T, TControl>(string displayName) where TControl: TReturn;

        TReturn Get<T>();

        TReturn Get<T>(bool createNew);

        string GetDisplayName<T>();

        TReturn Get(Type T);

        TReturn Get(Type T, bool createNew);

        string GetDisplayName(Type T);

        void Clear();
    }
}
