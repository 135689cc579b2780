/*
 * Declares the runtime form manager. It joins object manipulation, navigation, history and
 * shortcut access with the main form, the navigation items, configuration through a provider, and
 * showing forms by generic or runtime type with an optional tag and display name. PrepareShow
 * returns a new displayer for the caller to adjust before it is shown.
 */
using System.ComponentModel;
using Commons.FormManagement.History;
using Commons.FormManagement.ObjectManipulation;
using Commons.FormManagement.Shortcut;
using System.Collections.Generic;
using System.Windows.Forms;
using Commons.FormManagement.Navigation;

namespace Commons.FormManagement
{
    public interface IFormManager : IObjectManipulationManager,
                                    INavigationManager,
                                    IHistoryManager,
                                    IShortcutManager
    {
        /// <summary>
        /// Gets the main form.
        /// </summary>
        /// <value>The form.</value>
        Form MainForm { get; }

        IEnumerable<NavigationItem> NavigationItems { get; }

        void Configure(IFormManagerConfigurationProvider configurationProvider);

        void Show<TForm>();

        void Show<TForm>(object tag);

        void Show(System.Type TForm);

        void Show(System.Type TForm, object tag);

        void Show(System.Type TForm, object tag, string displayName);

        TDisplayer PrepareShow<TDisplayer>()
            where TDisplayer : FormDisplayer, new();

        TDisplayer PrepareShow<TDisplayer>(object tag)
            where TDisplayer : FormDisplayer, new();

        TDisplayer PrepareShow<TDisplayer>(object tag, string displayName)
            where TDisplayer : FormDisplayer, new();

        void CloseAll();

        void SetApplicationState(int stateId);

        void Quit();

        /// <summary>
        /// Handlers can set Cancel on the CancelEventArgs to stop a navigation.
        /// </summary>
        event System.EventHandler<CancelEventArgs> Navigating;
    }
}
