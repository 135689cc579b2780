/*
 * Shared engine for the validators: it pairs a model with a work object, exposes the model's
 * properties to subclasses through reflection-based GetValue/SetValue, and builds ErrorLists on
 * demand. Every accepted SetValue write reruns Validate(). That raises Validating, where a parent
 * registered through Register cancels and substitutes its own result, then calls the virtual
 * Validate(list), updates IsValid and raises Validated. Subclasses supply Commit and Rollback.
 * GetValue and SetValue must be called straight from a property accessor whose name matches an
 * accessor on the model's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Validators;
using Commons;
using System.Reflection;
using System.Diagnostics;

namespace ZENBELIO.Data.Validators
{
    public abstract class ValidatorBase<T> : IValidator<T>
        where T : System.ICloneable
    {
        #region Fields
        private Type _Type;
        /// <summary>
        /// Raw values whose write to the work object threw, keyed by property name. GetValue
        /// returns them in place of the work object's value until a write succeeds.
        /// </summary>
        private Dictionary<string, object> _InputValues;
        /// <summary>
        /// Field names flagged through TryCast; each one gets a type error on every validation.
        /// </summary>
        private List<string> _TypeErrors;
        private bool _IsValid;
        #endregion

        #region Properties
        public bool IsValid
        {
            get
            {
                return _IsValid;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// With no handler, a fresh list is filled by the virtual overload. With a registered
        /// parent, the handler cancels and supplies the parent's full list, which in
        /// PersonneValidator and InformationContactValidator already includes this object's
        /// findings.
        /// </summary>
        public ErrorList Validate()
        {
            ErrorList _ErrorList = new ErrorList();

            CancelValidatingEventArgs e = new CancelValidatingEventArgs(_ErrorList);
            OnValidating(e);

            if (e.Cancel)
            {
                _ErrorList = e.ErrorList;
            }
            else
            {
                this.Validate(_ErrorList);
            }
            // IsValid reflects whichever list is returned, including one supplied by a cancelling
            // handler.
            this._IsValid = _ErrorList.ErrorCount == 0;
            this.OnValidated(_ErrorList);

            return _ErrorList;
        }

        public virtual void Validate(ErrorList _errorlist)
        {
            this.GrabTypeErrors(_errorlist);
        }

        /// <summary>
        /// Records whether converting a field's input succeeded, keeping at most one entry per
        /// field, then revalidates. It returns _success unchanged, so callers can use it inline.
        /// </summary>
        public bool TryCast(string _fieldname, bool _success)
        {
            if (_success)
            {
                if (_TypeErrors.Contains(_fieldname))
                    _TypeErrors.Remove(_fieldname);
            }
            else if (!_TypeErrors.Contains(_fieldname))
                _TypeErrors.Add(_fieldname);

            this.Validate();
            return _success;
        }

        /// <summary>
        /// Returns the validator itself, not _WorkModel.
        /// </summary>
        public object GetWorkModel()
        {
            return this;
        }

        /// <summary>
        /// A copy of the values being edited.
        /// </summary>
        public object Clone()
        {
            return _WorkModel.Clone();
        }

        public abstract void Rollback();
        public abstract void Commit();
        #endregion

        #region Events
        /// <summary>
        /// Adding, removing and the snapshot taken before raising all share this lock; the handler
        /// is invoked outside it because delegates are immutable.
        /// </summary>
        private object _ValidatingEventHandlerLock = new object();

        private ValidatingEventHandler _ValidatingEventHandler;

        /// <summary>
        /// Event for Validating.
        /// </summary>
        public event ValidatingEventHandler Validating
        {
            add
            {
                lock (_ValidatingEventHandlerLock)
                    _ValidatingEventHandler += value;
            }
            remove
            {
                lock (_ValidatingEventHandlerLock)
                    _ValidatingEventHandler -= value;
            }
        }

        /// <summary>
        /// Method to OnValidating.
        /// </summary>
        private void OnValidating(CancelValidatingEventArgs e)
        {
            ValidatingEventHandler handler = null;
            lock (_ValidatingEventHandlerLock)
                handler = _ValidatingEventHandler;

            if (handler != null)
                handler(this, e);
        }

        private object _ValidatedEventHandlerLock = new object();

        private ValidatedEventHandler _ValidatedEventHandler;

        /// <summary>
        /// Event for Validated.
        /// </summary>
        public event ValidatedEventHandler Validated
        {
            add
            {
                lock (_ValidatedEventHandlerLock)
                    _ValidatedEventHandler += value;
            }
            remove
            {
                lock (_ValidatedEventHandlerLock)
                    _ValidatedEventHandler -= value;
            }
        }

        /// <summary>
        /// Method to OnValidated.
        /// </summary>
        protected virtual void OnValidated(ErrorList _errorlist)
        {
            ValidatedEventHandler handler = null;
            lock (_ValidatedEventHandlerLock)
                handler = _ValidatedEventHandler;

            if (handler != null)
                handler(this, new ValidatedEventArgs(_errorlist));
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for ValidatorBase.
        /// </summary>
        protected ValidatorBase(T _Model, T _Clone)
        {
            if (_Model == null)
                throw new ArgumentNullException("_Model");
            if (_Clone == null)
                throw new ArgumentNullException("_Clone");

            this._InputValues = new Dictionary<string, object>();
            this._TypeErrors = new List<string>();
            this._Type = _Model.GetType();
            this._Model = _Model;
            this._WorkModel = _Clone;
        }

        public ValidatorBase(T _Model)
            : this(_Model, _Model.Clone().Cast<T>())
        {
        }
        #endregion

        #region Functions
        protected void Register(IValidator _ValidableChild)
        {
            // The child's Validating now runs _ValidableChild_Validating, so any Validate() on the
            // child returns this object's result; Unregister removes the same handler.
            _ValidableChild.Validating += new ValidatingEventHandler(_ValidableChild_Validating);
        }

        protected void Unregister(IValidator _ValidableChild)
        {
            _ValidableChild.Validating -= new ValidatingEventHandler(_ValidableChild_Validating);
        }
        #endregion

        #region Property Accesors
        protected void SetValue<U>(U _value)
        {
            string _property;
            MethodInfo _method = this.GetCallingProperty(out _property);

            try
            {
                // Looks up the accessor on the model's runtime type and calls it on the work
                // object; on success any stored raw input for the property is dropped.
                _Type.GetMethod(_method.Name).Invoke(_WorkModel, new object[] { _value });
                this._InputValues.Remove(_property);
            }
            catch (Exception ex)
            {
                // The rejected value is kept so the getter can show it back. Validation does not
                // run on this path because the exception is rethrown.
                this._InputValues[_property] = _value;
                throw ex;
            }
            this.Validate();
        }

        protected U GetValue<U>()
        {
            string _property;
            MethodInfo _method = this.GetCallingProperty(out _property);

            // After a failed write of "abc" to a property, the getter returns "abc" from the store
            // instead of the work object's value.
            if (_InputValues.ContainsKey(_property))
                return _InputValues[_property].Cast<U>();
            else
                return _Type.GetMethod(_method.Name).Invoke(_WorkModel, null).Cast<U>();
        }

        private MethodInfo GetCallingProperty(out string _Name)
        {
            // Frame 0 is this method, frame 1 is GetValue or SetValue, and frame 2 is the property
            // accessor, such as set_Nom. Cutting the first four characters (get_ or set_) gives
            // Nom.
            MethodInfo _method = new StackFrame(2).GetMethod().Cast<MethodInfo>();
            _Name = _method.Name.Substring(4);
            return _method;
        }
        #endregion

        #region Misc. Functions
        /// <summary>
        /// With Nom and Ville flagged, two type errors are appended; nothing is added when no field
        /// is flagged.
        /// </summary>
        private void GrabTypeErrors(ErrorList _errorlist)
        {
            if (_TypeErrors.Count > 0)
            {
                foreach (string _fieldname in _TypeErrors)
                {
                    _errorlist.AddError(_fieldname, "La valeur n'est pas du bon type.");
                }
            }
        }
        #endregion

        #region Event Handlers
        void _ValidableChild_Validating(object sender, CancelValidatingEventArgs e)
        {
            // Cancelling makes the child's Validate() skip its own checks and return this
            // validator's full list instead.
            e.Cancel = true;
            e.ErrorList = Validate();
        }
        #endregion

        #region WorkModel
        protected T _Model;

        protected T _WorkModel;

        /// <summary>
        /// Propriété pour accéder au modèle temporaire.
        /// </summary>
        public T WorkModel
        {
            get
            {
                // Returns the validator object itself cast to T, rather than the raw _WorkModel.
                return this.Cast<T>();
            }
        }
        #endregion
    }
}
