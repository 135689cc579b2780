/*
 * Builds the displayers that put views on screen. Zone displayers take a control from a repository
 * and show it in a tab through an IZoneManager. Modal displayers wrap an ObjectModifier,
 * ObjectSelector or ObjectSelectorMultiple in an ObjectManipulationForm dialog and return the
 * object read from it once the dialog closes. Controls requested with a tag are cached per form
 * type and tag until Clear is called. When a caller passes its own FormDisplayer or
 * ObjectManipulationDisplayer, the prepare methods give it the internal displayer and the control,
 * so that wrapper's Show delegates to the displayer built here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.ObjectManipulation;
using Commons.FormManagement.Screen;
using Commons.FormManagement.Template;
using Commons.Utils;

namespace Commons.FormManagement
{
    /**
     * Classe permettant de créer les selecteurs (exclusifs, multiples) ainsi que les modificateurs (avec ou sans user input) des vues.
     */
    internal class FormManagerDisplayers
    {
        /// <summary>
        /// Cache of tagged controls, keyed by form type and tag together. Untagged requests never
        /// go into this cache; each of them goes straight to repository.Get(TForm).
        /// </summary>
        private readonly Dictionary<ZoneControlTag, Control> taggedInstances;

        public FormManagerDisplayers()
        {
            this.taggedInstances = new Dictionary<ZoneControlTag, Control>();
        }

        #region IDisplayer GetDisplayer(Type, Repository, ZoneManager)
        
        /**
         * Permet de créer un IDisplayer pour les formulaires d'affichage Zone.
         */
        public IDisplayer GetZoneDisplayer(Type TForm, IControlRepository repository, IZoneManager zoneManager, object tag, string userDisplayName)
        {
            // Passing a null user displayer skips the wrapper preparation step.
            return this.GetZoneDisplayer(null, TForm, repository, zoneManager, tag, userDisplayName);
        }

        /**
         * Permet de créer un IDisplayer pour les formulaires d'affichage Zone.
         */
        public IDisplayer GetZoneDisplayer(FormDisplayer userDisplayer, Type TForm, IControlRepository repository, IZoneManager zoneManager, object tag, string userDisplayName)
        {
            #region Explanation
            /**
             * Le contrôle doit-il être multi-instancié en fonction d'un tag ?
             *      si aucun tag n'est spécifié,   on renvoie l'instance par défaut,
             *          si une instance par défaut existe déja, elle est renvoyée,
             *          sinon on en crée une
             *      
             *      si un tag est spécifié,   on renvoie l'instance associée au tag,
             *          si une instance associée à ce tag existe déja, on la renvoie,
             *          sinon on en crée une
             *          
             *      
             * Le nom du conteneur (titre de l'onglet) :
             *      si le nom du conteneur est spécifié manuellement à la création du displayer, on utilise celui là.
             *      
             *      sinon, le nom du conteneur est récupé du repository en fonction du type du contrôle.
             */
            #endregion
            
            Control control;
            // With no tag, the control comes from repository.Get(TForm) on every call, and this
            // class keeps nothing.
            if (tag == null)    // no instancing
            {
                control = repository.Get(TForm);
            }
            else                // instance by tag
            {
                // Keys compare the type and the tag with Object.Equals. For example, two calls
                // with typeof(X) and a boxed 42 reuse one control, while a tag of 43 creates a
                // second control.
                ZoneControlTag zoneTag = new ZoneControlTag(TForm, tag);
                if (!this.taggedInstances.TryGetValue(zoneTag, out control))
                {
                    // The first request for a key asks the repository with the true flag and
                    // stores the result, so later requests with an equal key get the same control
                    // back.
                    this.taggedInstances.Add(zoneTag, control = repository.Get(TForm, true));
                }
            }

            // A null or empty user name falls back to the repository's display name for the form
            // type.
            string displayName = String.IsNullOrEmpty(userDisplayName) ? repository.GetDisplayName(TForm) : userDisplayName;

            // The literal true becomes the displayer's inNewTab, which is passed to
            // zoneManager.Show on every Show.
            ZoneControlDisplayer displayer = new ZoneControlDisplayer(zoneManager, control, displayName, true /*new tab or not*/);

            if (userDisplayer != null)
            {
                // The wrapper gets this displayer and the same control, and its Show then goes
                // through this displayer.
                this.prepareFormDisplayer(userDisplayer, displayer, control);
            }

            return displayer;
        }

        #region Tagging
        /// <summary>
        /// Composite dictionary key for the tagged cache. Both parts are required, so Equals and
        /// GetHashCode never meet a null field.
        /// </summary>
        private class ZoneControlTag
        {
            private Type formType;
            private object tag;

            public ZoneControlTag(Type formType, object tag)
            {
                if ((this.formType = formType) == null)
                {
                    throw new ArgumentNullException("formType");
                }

                if ((this.tag = tag) == null)
                {
                    throw new ArgumentNullException("tag");
                }
            }

            #region Object

            public override bool Equals(object obj)
            {
                ZoneControlTag other = obj as ZoneControlTag;
                // Object.Equals compares the tags by value, so equal boxed values or equal strings
                // match even when they are different objects.
                return other != null && Object.Equals(other.formType, this.formType) && Object.Equals(other.tag, this.tag);
            }

            public override int GetHashCode()
            {
                // XOR of the two hashes gives equal keys equal hashes, which is what Equals
                // requires.
                return this.formType.GetHashCode() ^ this.tag.GetHashCode();
            }

            #endregion
        }
        #endregion

        #region ZoneControlDisplayer
        /// <summary>
        /// Shows one fixed control in the zone manager, using the stored title and tab choice on
        /// every call to Show.
        /// </summary>
        private class ZoneControlDisplayer : IDisplayer
        {
            public Control Form { get; private set; }

            private readonly IZoneManager zoneManager;
            private readonly string displayName;
            private readonly bool inNewTab;

            public ZoneControlDisplayer(IZoneManager zoneManager, Control control, string displayName, bool inNewTab)
            {
                if (zoneManager == null)
                {
                    throw new ArgumentNullException("zoneManager");
                }
                this.zoneManager = zoneManager;

                if (control == null)
                {
                    throw new ArgumentNullException("control");
                }

                // The reset runs when the displayer is built, so a cached tagged control is reset
                // each time GetZoneDisplayer returns it again, not only when it is first created.
                if (control is IResettable)
                {
                    ((IResettable)control).Reset();
                }
                this.Form = control;

                this.displayName = StringUtils.Default(displayName);
                this.inNewTab = inNewTab;
            }

            public void Show()
            {
                this.zoneManager.Show(this.Form, this.displayName, this.inNewTab);
            }
        }
        #endregion

        #endregion

        #region IDisplayer<T> GetModalDisplayer(...)

        #region Create
        /// <summary>
        /// Create overload with no user wrapper; it forwards a typed null so the right generic
        /// overload is chosen.
        /// </summary>
        public IDisplayer<TObject> GetModalCreateDisplayer<TObject>(IControlRepository<ObjectModifier> repository)
        {
            return this.GetModalCreateDisplayer<TObject>((ObjectManipulationDisplayer<TObject>)null, repository);
        }

        public IDisplayer<TObject> GetModalCreateDisplayer<TObject>(ObjectManipulationDisplayer<TObject> userDisplayer, IControlRepository<ObjectModifier> repository)
        {
            // Every call asks the repository with the true flag; modal controls are never cached
            // in taggedInstances.
            ObjectModifier control = repository.Get<TObject>(true);

            ModalCreateDisplayer<TObject> displayer = new ModalCreateDisplayer<TObject>(control, repository.GetDisplayName<TObject>());

            if (userDisplayer != null)
            {
                this.prepareObjectManipulationDisplayer(userDisplayer, displayer, control);
            }

            return displayer;
        }
        #endregion

        #region Modify
        public IDisplayer<TObject> GetModalModifyDisplayer<TObject>(TObject obj, IControlRepository<ObjectModifier> repository)
        {
            return this.GetModalModifyDisplayer<TObject>((ObjectManipulationDisplayer<TObject>)null, obj, repository);
        }

        public IDisplayer<TObject> GetModalModifyDisplayer<TObject>(ObjectManipulationDisplayer<TObject> userDisplayer, TObject obj, IControlRepository<ObjectModifier> repository)
        {
            ObjectModifier control = repository.Get<TObject>(true);

            // The object to edit is kept by the displayer and loaded into the modifier only when
            // Show runs.
            ModalModifyDisplayer<TObject> displayer = new ModalModifyDisplayer<TObject>(obj, control, repository.GetDisplayName<TObject>());

            if (userDisplayer != null)
            {
                this.prepareObjectManipulationDisplayer(userDisplayer, displayer, control);
            }

            return displayer;
        }
        #endregion

        #region Select one
        public IDisplayer<TObject> GetModalSelectOneDisplayer<TObject>(IControlRepository<ObjectSelector> repository)
        {
            return this.GetModalSelectOneDisplayer<TObject>((ObjectManipulationDisplayer<TObject>)null, repository);
        }

        public IDisplayer<TObject> GetModalSelectOneDisplayer<TObject>(ObjectManipulationDisplayer<TObject> userDisplayer, IControlRepository<ObjectSelector> repository)
        {
            // Single-selection dialog; the selected object is read from the selector after the
            // dialog closes.
            ObjectSelector control = repository.Get<TObject>(true);

            ModalSelectOneDisplayer<TObject> displayer = new ModalSelectOneDisplayer<TObject>(control, repository.GetDisplayName<TObject>());

            if (userDisplayer != null)
            {
                this.prepareObjectManipulationDisplayer(userDisplayer, displayer, control);
            }

            return displayer;
        }
        #endregion

        #region Select multiple
        public IDisplayer<IEnumerable<TObject>> GetModalSelectMultipleDisplayer<TObject>(IControlRepository<ObjectSelectorMultiple> repository)
        {
            return this.GetModalSelectMultipleDisplayer<TObject>((ObjectManipulationDisplayer<IEnumerable<TObject>>)null, repository);
        }

        public IDisplayer<IEnumerable<TObject>> GetModalSelectMultipleDisplayer<TObject>(ObjectManipulationDisplayer<IEnumerable<TObject>> userDisplayer, IControlRepository<ObjectSelectorMultiple> repository)
        {
            // Multi-selection dialog; the displayer's result type is IEnumerable<TObject>.
            ObjectSelectorMultiple control = repository.Get<TObject>(true);

            ModalSelectMultipleDisplayer<TObject> displayer = new ModalSelectMultipleDisplayer<TObject>(control, repository.GetDisplayName<TObject>());

            if (userDisplayer != null)
            {
                this.prepareObjectManipulationDisplayer(userDisplayer, displayer, control);
            }

            return displayer;
        }
        #endregion

        // Method internal implementation
        #region Preparation
        private void prepareFormDisplayer(FormDisplayer displayer, IDisplayer internalDisplayer, Control form)
        {
            // Both properties are set before the wrapper is returned, so its Show can delegate
            // right away.
            displayer.Displayer = internalDisplayer;
            displayer.Form = form;
        }

        private void prepareObjectManipulationDisplayer<TObject>(ObjectManipulationDisplayer<TObject> displayer, IDisplayer<TObject> internalDisplayer, ObjectManipulator form)
        {
            displayer.Displayer = internalDisplayer;
            displayer.Form = form;
        }
        #endregion

        // Modal modifier displayers
        #region Modal modifiers
        #region ModalControlDisplayer
        private abstract class ModalControlDisplayer<T, TForm> : IDisplayer<T> where TForm : ObjectManipulator
        {
            /// <summary>
            /// One dialog is created per displayer instance, when that instance is constructed.
            /// </summary>
            private readonly ObjectManipulationForm modalForm = new ObjectManipulationForm();

            public string Title { get; private set; }
            public TForm Form { get; private set; }
            protected abstract T getObject();

            public ModalControlDisplayer(TForm form, string title)
            {
                if (form == null)
                {
                    throw new ArgumentNullException("form");
                }
                this.Form = form;

                this.Title = StringUtils.Default(title);
            }

            /// <summary>
            /// Steps: put the manipulator in the dialog, set the title, let the subclass initialise
            /// it, and show it modally. If the result is anything but Cancel, the object is read;
            /// Cancel, which is also the result when the window is closed from its close box, gives
            /// default(T), which is null for reference types.
            /// </summary>
            public T Show()
            {
                this.modalForm.Content = this.Form;
                this.modalForm.Text = this.Title;
                
                this.prepareDisplay();

                T retVal = (this.modalForm.ShowDialog() != DialogResult.Cancel) ? this.getObject() : default(T);

                // The content is detached before the dialog is disposed, so the manipulator is not
                // disposed along with the dialog's child controls.
                this.modalForm.Content = null;
                this.modalForm.Dispose();

                return retVal;
            }

            /// <summary>
            /// The default initialisation takes no argument. The modify displayer overrides it to
            /// load the edited object instead.
            /// </summary>
            protected virtual void prepareDisplay()
            {
                this.Form.Initialize();
            }
        }
        #endregion
        #region CreateModalDisplayer
        /// <summary>
        /// Creation dialog: it starts from a parameterless Initialize and returns what the modifier
        /// builds.
        /// </summary>
        private class ModalCreateDisplayer<T> : ModalControlDisplayer<T, ObjectModifier>
        {
            public ModalCreateDisplayer(ObjectModifier form, string title)
                : base(form, title)
            {
            }

            protected override T getObject()
            {
                return this.Form.GetObject<T>();
            }
        }
        #endregion
        #region ModifyModalDisplayer
        /// <summary>
        /// Edit dialog: it loads the given object before display and returns the modifier's object
        /// afterwards.
        /// </summary>
        private class ModalModifyDisplayer<T> : ModalControlDisplayer<T, ObjectModifier>
        {
            private T obj;

            public ModalModifyDisplayer(T obj, ObjectModifier form, string title)
                : base(form, title)
            {
                this.obj = obj;
            }

            protected override void prepareDisplay()
            {
                this.Form.Initialize(this.obj);
            }

            protected override T getObject()
            {
                return this.Form.GetObject<T>();
            }
        }
        #endregion
        #region SelectModalOneDisplayer
        /// <summary>
        /// Reads one selected object from the selector.
        /// </summary>
        private class ModalSelectOneDisplayer<T> : ModalControlDisplayer<T, ObjectSelector>
        {
            public ModalSelectOneDisplayer(ObjectSelector form, string title)
                : base(form, title)
            {
            }

            protected override T getObject()
            {
                return this.Form.GetSelected<T>();
            }
        }
        #endregion
        #region SelectModalMultipleDisplayer
        /// <summary>
        /// Reads every selected object from the multiple selector.
        /// </summary>
        private class ModalSelectMultipleDisplayer<T> : ModalControlDisplayer<IEnumerable<T>, ObjectSelectorMultiple>
        {
            public ModalSelectMultipleDisplayer(ObjectSelectorMultiple form, string title)
                : base(form, title)
            {
            }

            protected override IEnumerable<T> getObject()
            {
                return this.Form.GetSelectedMultiple<T>();
            }
        }
        #endregion
        #endregion

        #endregion

        /// <summary>
        /// Forgets all tagged controls without disposing them, so the next tagged request creates a
        /// new control through the repository.
        /// </summary>
        internal void Clear()
        {
            this.taggedInstances.Clear();
        }
    }
}
