/*
 * Declares the setup surface of a form manager. It combines selector, modifier, navigation and
 * shortcut registration with registering controls into screen zones, optionally with a display
 * name or as a zone's default. It also exposes the tool strip panel, the main menu, the program
 * icon and a callback that takes an int state.
 */
using System.Drawing;
using Commons.FormManagement.ObjectManipulation;
using Commons.FormManagement.Shortcut;

namespace Commons.FormManagement
{
    #region Using Directives

    using System;
    using System.Windows.Forms;
    using Commons.FormManagement.Navigation;
    using Commons.FormManagement.Screen;

    #endregion

    public interface IConfigurableFormManager : IConfigurableObjectManipulatorManager,
                                                IConfigurableNavigationManager,
                                                IConfigurableShortcutManager
    {
        void RegisterControl<TControl>(Zone zone)
            where TControl : Control;

        void RegisterControl<TControl>(Zone zone, bool isDefault)
            where TControl : Control;

        void RegisterControl<TControl>(Zone zone, string displayName)
            where TControl : Control;

        void RegisterControl<TControl>(Zone zone, string displayName, bool isDefault)
            where TControl : Control;

        ToolStripPanel ToolStrip { get; }

        MenuStrip MainMenu { get; }

        Icon ProgramIcon { get; set; }

        Action<int> StateChangedDelegate { get; set; }
    }
}
