/*
 * Handed to the configuration provider during FormManager.Configure, it forwards registrations of
 * zone controls, selectors, modifiers, navigation handlers and menu shortcuts to the helpers
 * shared with FormManager, and exposes the main form's tool strip, menu and icon. The constructor
 * adds an invisible menu item to the main menu that hosts hidden actions. StateChangedDelegate is
 * only stored here; FormManager reads it after the provider returns.
 */
using Commons.FormManagement.Navigation;
using Commons.FormManagement.ObjectManipulation;
using Commons.FormManagement.Screen;
using Commons.FormManagement.Shortcut;
using Commons.FormManagement.Template;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Commons.FormManagement
{
    internal class FormManagerConfigurator : IConfigurableFormManager, IConfigurableObjectManipulatorManager, IConfigurableNavigationManager, IConfigurableShortcutManager
    {
        /// <summary>
        /// Invisible host item under which AddHiddenAction places one item per action.
        /// </summary>
        private readonly ToolStripMenuItem hiddenActions;
        private readonly FormManagerControls controls;
        private readonly FormManagerNavigation navigation;
        private readonly FormManagerShortcuts shortcuts;
        private readonly MainForm mainForm;

        public ToolStripPanel ToolStrip { get { return mainForm.ToolStrip; } }
        public MenuStrip MainMenu { get { return mainForm.MainMenu; } }
        public Icon ProgramIcon { get { return mainForm.Icon; } set { mainForm.Icon = value; } }

        public Action<int> StateChangedDelegate { get; set; }
        
        public FormManagerConfigurator(FormManagerControls controls, FormManagerNavigation navigation, FormManagerShortcuts shortcuts, MainForm mainForm)
        {
            this.controls = controls;
            this.navigation = navigation;
            this.shortcuts = shortcuts;
            this.mainForm = mainForm;
            this.hiddenActions = new ToolStripMenuItem();
            // The host item stays hidden, so its child items never appear in the visible menu.
            this.hiddenActions.Visible = false;
            // Added to the menu at construction; FormManager creates one configurator per
            // successful Configure, and Configure runs only once.
            mainForm.MainMenu.Items.Add(hiddenActions);
        }
        
        public void RegisterControl<TControl>(Zone zone) where TControl : Control
        {
            // Overloads default to an empty display name and a non-default control.
            controls.RegisterControl<TControl>(zone, string.Empty, false);
        }

        public void RegisterControl<TControl>(Zone zone, string displayName) where TControl : Control
        {
            controls.RegisterControl<TControl>(zone, displayName, false);
        }

        public void RegisterControl<TControl>(Zone zone, bool isDefault) where TControl : Control
        {
            controls.RegisterControl<TControl>(zone, string.Empty, isDefault);
        }

        public void RegisterControl<TControl>(Zone zone, string displayName, bool isDefault) where TControl : Control
        {
            controls.RegisterControl<TControl>(zone, displayName, isDefault);
        }
        

        public void AddSelectorSingle<TObject, TSelector>() where TSelector : ObjectSelector
        {
            // TObject is the repository key and TSelector the control, so a later lookup by
            // TObject yields this selector. A second registration for the same TObject throws from
            // the repository's Dictionary.Add.
            controls.ObjectSelectorSingleControlRepository.Register<TObject, TSelector>();
        }

        public void AddSelectorSingle<TObject, TSelector>(string displayName) where TSelector : ObjectSelector
        {
            controls.ObjectSelectorSingleControlRepository.Register<TObject, TSelector>(displayName);
        }

        public void AddSelectorMultiple<TObject, TSelector>() where TSelector : ObjectSelectorMultiple
        {
            controls.ObjectSelectorMultipleControlRepository.Register<TObject, TSelector>();
        }

        public void AddSelectorMultiple<TObject, TSelector>(string displayName) where TSelector : ObjectSelectorMultiple
        {
            controls.ObjectSelectorMultipleControlRepository.Register<TObject, TSelector>(displayName);
        }

        public void AddModifier<TObject, TModifier>() where TModifier : ObjectModifier
        {
            // Modifiers are keyed by object type, as selectors are, and are used by both Create
            // and Modify.
            controls.ObjectModifierControlRepository.Register<TObject, TModifier>();
        }

        public void AddModifier<TObject, TModifier>(string displayName) where TModifier : ObjectModifier
        {
            controls.ObjectModifierControlRepository.Register<TObject, TModifier>(displayName);
        }

        public void AddNavigationHandler(INavigationHandler handler)
        {
            this.navigation.Add(handler);
        }
        public void RegisterMenuItemShortcut(ToolStripMenuItem menuItem, ActionShortcut shortcut)
        {
            // Forwarded unchanged to the shared shortcut helper, whose Shortcuts list FormManager
            // exposes.
            shortcuts.RegisterMenuItem(menuItem, shortcut);
        }
        
        public void UnregisterMenuItem(ToolStripMenuItem menuItem)
        {
            shortcuts.UnregisterMenuItem(menuItem);
        }
        
        /// <summary>
        /// Each hidden action gets its own menu item under the hidden host item, so a shortcut
        /// registered here raises only its own handler.
        /// </summary>
        public void AddHiddenAction(ActionShortcut shortcut, EventHandler action)
        {
            ToolStripMenuItem actionItem = new ToolStripMenuItem();
            // Each action gets its own Click subscription on its own item, so actions never share
            // a handler.
            actionItem.Click += action;
            hiddenActions.DropDownItems.Add(actionItem);
            shortcuts.RegisterMenuItem(actionItem, shortcut);
        }
    }
}
