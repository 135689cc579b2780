using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZENBELIO.Tools.GClients.Data
{
    /// <summary>
    /// Serves as root for object representing a single record 
    /// in a tabulated data (database table, spreadsheet file,
    /// csv file...).
    /// </summary>
    public abstract class DataObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <c>DataObject</c>.
        /// </summary>
        protected DataObject()
        {
            // A fresh object is new and dirty until Load or Save resets both flags.
            IsNew = true;
            IsDirty = true;
        }

        #endregion


        /// <summary>
        /// While true, setters do not mark the record dirty, so values filled in by Load do not
        /// count as changes.
        /// </summary>
        private bool loading;

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether the record has unsaved
        /// changes.
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Gets or sets a value serving as an identifier for this record.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets a value indicating if the record has as yet zero persistent data
        /// (database, file).
        /// </summary>
        public bool IsNew { get; private set; }

        #endregion

        #region Protected methods

        /// <summary>
        /// Called when a property value in the object is changed.
        /// </summary>
        protected virtual void OnPropertyChanged()
        {
            if (loading)
                return;

            IsDirty = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the field values of the object from a dictionary.
        /// </summary>
        /// <param name="data">A dictionary.</param>
        public void Load(Dictionary<string, object> data)
        {
            // Only keys that match a property name are applied. DBNull values are skipped, leaving
            // the property at its default. SetValue throws when a value's type does not fit the
            // property's type.
            loading = true;

            foreach (PropertyInfo property in this.GetType().GetProperties())
            {
                if (data.ContainsKey(property.Name))
                {
                    if (data[property.Name] != DBNull.Value)
                        property.SetValue(this, data[property.Name], null);
                }
            }

            loading = false;

            // Set even when no key matched, so after any call to Load the record counts as
            // existing.
            this.IsNew = false;
            this.IsDirty = false;
        }

        /// <summary>
        /// Copies the field values of the object to a dictionary.
        /// </summary>
        /// <param name="data">Dictionary to copy the properties to.</param>
        public void Save(Dictionary<string, object> data)
        {
            foreach (PropertyInfo property in this.GetType().GetProperties())
            {
                // Add throws if the dictionary already holds a property's name, so it must be
                // passed in without those keys.
                data.Add(property.Name, property.GetValue(this, null));
            }

            IsDirty = false;
            IsNew = false;
        }

        #endregion
    }
}
