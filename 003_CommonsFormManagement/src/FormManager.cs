/*
 * Central entry point that wires control repositories, navigation handlers, displayers and
 * shortcuts to a main form. Configure must run once before anything else: it lets a provider
 * register zones, controls, selectors, modifiers and handlers through a FormManagerConfigurator,
 * then builds the navigation list, keeps the state-change delegate and shows each zone's default
 * control. Show and the Prepare methods find a control's zone manager and hand display to
 * FormManagerDisplayers, while Create, Modify and the Select methods use the selector and modifier
 * repositories. Navigate passes a string request to the first handler that accepts it, after a
 * cancelable Navigating event. CloseAll empties every zone and restores the default controls.
 */
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.History;
using Commons.FormManagement.Navigation;
using Commons.FormManagement.ObjectManipulation;
using Commons.FormManagement.Screen;
using Commons.FormManagement.Shortcut;
using Commons.FormManagement.Template;
using Commons.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Commons.FormManagement
{
    public class FormManager : IFormManager, IObjectManipulationManager, INavigationManager, IHistoryManager, IShortcutManager
    {
        private readonly MainForm mainForm;
        private readonly NavigationForm navigationForm;

        private readonly FormManagerControls controls;
        private readonly FormManagerNavigation navigation;
        private readonly FormManagerDisplayers displayers;
        private readonly FormManagerShortcuts shortcuts;

        private readonly object mainFormLock = new object();

        /// <summary>
        /// Copied from the configurator in Configure. SetApplicationState does nothing while it is
        /// null, which is the case before Configure or when the provider never sets it.
        /// </summary>
        private Action<int> stateChangedDelegate;
        /// <summary>
        /// Set only after every step of Configure succeeds, so an exception from the provider
        /// leaves it false.
        /// </summary>
        private bool configured;

        public event EventHandler<CancelEventArgs> Navigating;
        
        public Form MainForm { get { return mainForm; } }

        public FormManager(IControlRepositoryFactory repositoryFactory, IFormInitializer formInitializer)
        {
            controls = controls = new FormManagerControls(repositoryFactory, formInitializer);
            navigation = new FormManagerNavigation();
            displayers = new FormManagerDisplayers();
            shortcuts = new FormManagerShortcuts();
            this.mainForm = new MainForm();
            this.navigationForm = new NavigationForm();
            this.configured = false;
        }

        public void Configure(IFormManagerConfigurationProvider configurationProvider)
        {
            if(configured)
            {
                throw new InvalidOperationException("Main form has already been configured.");
            }

            var configurator = new FormManagerConfigurator(controls, navigation, shortcuts, mainForm);
            // The order matters: the content container is prepared before the provider registers
            // controls, the navigation list is built after handlers were added, and default
            // controls are shown only once registrations are known.
            controls.InitializeContainer(mainForm.Content);
            configurationProvider.Configure(configurator);
            navigation.BuildNavigationItemsList();

            // Read once here, so assigning the configurator's property later has no effect.
            stateChangedDelegate = configurator.StateChangedDelegate;

            this.initializeMainForm();

            configured = true;
        }
        
        #region IFormManager implementation
        
        public void Show<TForm>()
        {
            Show(typeof(TForm), null);
        }

        public void Show<TForm>(object tag)
        {
            Show(typeof(TForm), tag);
        }

        public void Show(Type TForm)
        {
            Show(TForm, null, null);
        }

        public void Show(Type TForm, object tag)
        {
            Show(TForm, tag, null);
        }

        public void Show(Type TForm, object tag, string displayName)
        {
            // The zone lookup uses a dictionary indexer, so a type never registered with
            // RegisterControl throws KeyNotFoundException before anything is shown.
            this.displayers.GetZoneDisplayer(TForm, controls.ControlRepository, controls.GetZoneManager(TForm), tag, displayName)
                .Show();
        }
        
        public TDisplayer PrepareShow<TDisplayer>() where TDisplayer : FormDisplayer, new()
        { 
            return this.PrepareShow<TDisplayer>(null, null);
        }

        public TDisplayer PrepareShow<TDisplayer>(object tag) where TDisplayer : FormDisplayer, new()
        { 
            return this.PrepareShow<TDisplayer>(tag, null);
        }

        public TDisplayer PrepareShow<TDisplayer>(object tag, string displayName) where TDisplayer : FormDisplayer, new()
        {
            var result = new TDisplayer();
            // FormType comes from the TDisplayer instance. A displayer deriving directly from
            // FormDisplayer reports typeof(object), which can never be registered as a control, so
            // its zone lookup throws KeyNotFoundException.
            this.displayers.GetZoneDisplayer(result, result.FormType, controls.ControlRepository, controls.GetZoneManager(result.FormType), tag, displayName);
            return result;
        }
        
        #endregion

        #region IObjectManipulationManager implementation
        
        public TObject Create<TObject>()
        {
            // Create and Modify both draw on the modifier repository, keyed by TObject.
            return this.displayers.GetModalCreateDisplayer<TObject>(controls.ObjectModifierControlRepository).Show();
        }

        public TDisplayer PrepareCreate<TDisplayer, TObject>() where TDisplayer : ObjectManipulationDisplayer<TObject>, new()
        {
            var result = new TDisplayer();
            this.displayers.GetModalCreateDisplayer(result, controls.ObjectModifierControlRepository);
            return result;
        }
        
        public TObject Modify<TObject>(TObject obj)
        {
            // The same modifier registration as Create is used, but the displayer is given the
            // existing object.
            return this.displayers.GetModalModifyDisplayer(obj, controls.ObjectModifierControlRepository).Show();
        }
        
        public TDisplayer PrepareModify<TDisplayer, TObject>(TObject obj) where TDisplayer : ObjectManipulationDisplayer<TObject>, new()
        {
            var result = new TDisplayer();
            this.displayers.GetModalModifyDisplayer(result, obj, controls.ObjectModifierControlRepository);
            return result;
        }
        
        public TObject SelectOne<TObject>()
        {
            return this.displayers.GetModalSelectOneDisplayer<TObject>(controls.ObjectSelectorSingleControlRepository).Show();
        }

        public TDisplayer PrepareSelectOne<TDisplayer, TObject>() where TDisplayer : ObjectManipulationDisplayer<TObject>, new()
        {
            var result = new TDisplayer();
            this.displayers.GetModalSelectOneDisplayer(result, controls.ObjectSelectorSingleControlRepository);
            return result;
        }

        public IEnumerable<TObject> SelectMultiple<TObject>()
        {
            // Multiple selection has its own repository, separate from single selection, so the
            // same TObject can map to different selector controls.
            return this.displayers.GetModalSelectMultipleDisplayer<TObject>(controls.ObjectSelectorMultipleControlRepository).Show();
        }

        public TDisplayer PrepareSelectMultiple<TDisplayer, TObject>() where TDisplayer : ObjectManipulationDisplayer<IEnumerable<TObject>>, new()
        {
            var result = new TDisplayer();
            this.displayers.GetModalSelectMultipleDisplayer(result, controls.ObjectSelectorMultipleControlRepository);
            return result;
        }
        
        #endregion

        #region IHistoryManager implementation

        public IHistoryList GetHistory()
        {
            // DocumentZone is null when no zone with Document location was registered, and looking
            // up a null dictionary key throws ArgumentNullException.
            return controls.DocumentZoneManager.History;
        }

        #endregion

        #region INavigationManager implementation

        public void Navigate()
        {
            using (new NavigationForm())
            {
                // The view is attached only while the dialog is open and detached afterwards,
                // whatever the result.
                navigationForm.View = navigation.NavigationView;
                if(navigationForm.ShowDialog(mainForm) == DialogResult.OK)
                {
                    // Only an OK result navigates; Request is read after the dialog has closed.
                    Navigate(navigationForm.Request);
                }
                navigationForm.View = null;
            }
        }

        public IEnumerable<NavigationItem> NavigationItems { get { return navigation.NavigationItems; } }
        #endregion


        public void Navigate(string request)
        {
            // A null or empty request is ignored without raising Navigating.
            if(string.IsNullOrEmpty(request))
            {
                return;
            }

            // Handlers are checked in sequence and only the first that accepts the request runs.
            // With no match, nothing happens and Navigating is not raised.
            foreach (var handler in navigation.Handlers)
            {
                if (handler.CanHandle(request))
                {
                    var eventArgs = new CancelEventArgs();
                    // Raised only once a handler has matched; a subscriber can set Cancel to stop
                    // before the handler runs.
                    Navigating.Raise(this, eventArgs);

                    if (eventArgs.Cancel)
                    {
                        return;
                    }

                    // Times only the handler call and writes the result to the console.
                    var stopWatch = new Stopwatch();
                    stopWatch.Start();
                    
                    handler.Handle(request);
                    
                    stopWatch.Stop();
                    Console.WriteLine("Navigate to {" + request + "} took :" + stopWatch.ElapsedMilliseconds + " ms");

                    return;
                }
            }
        }

        public IEnumerable<ActionShortcut> Shortcuts { get { return shortcuts.Shortcuts; } }
        #region IUserInterfaceManager implementation
        
        public void CloseAll()
        {
            // Each zone manager is emptied before displayers and repositories are cleared.
            foreach (var zone in controls.Managers)
            {
                zone.CloseAll();
            }
            displayers.Clear();
            controls.Clear();
            // Default controls are shown again, so the main form returns to its post-Configure
            // layout.
            this.initializeMainForm();
        }

        public void SetApplicationState(int stateId)
        {
            if (stateChangedDelegate != null)
            {
                // Control.Invoke runs the delegate synchronously on the main form's UI thread, so
                // this can be called from a background thread and returns only when the delegate
                // has finished.
                mainForm.Invoke(stateChangedDelegate, stateId);
            }
        }
        #endregion

        #region Private functions

        private void initializeMainForm()
        {
            // At most one default type per zone, since a later default registration replaces an
            // earlier one in the same zone.
            foreach (var control in controls.DefaultControls)
            {
                Show(control);
            }
        }

        #endregion

        #region IMainForm implementation
        
        public void Quit()
        {
            this.MainForm.Close();
        }
        #endregion
    }
}
