/*
 * Ordered collection of field errors that validators append to and callers query by field name.
 * Items keep insertion order, duplicates are allowed, and lookups compare field names with
 * ordinal, case-sensitive string equality.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Validators
{
    public class ErrorList : IEnumerable<ErrorItem>
    {
        #region Fields
        /// <summary>
        /// One shared instance, so anything added to it is visible everywhere Empty is used.
        /// </summary>
        public static readonly ErrorList Empty = new ErrorList();
        #endregion

        #region Properties
        private IList<ErrorItem> _Items;

        public int ErrorCount
        {
            get
            {
                return _Items.Count;
            }
        }
        #endregion

        #region Methods
        public IEnumerator<ErrorItem> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }
        #endregion

        #region Constructors
        public ErrorList()
        {
            _Items = new List<ErrorItem>();
        }
        #endregion

        #region Functions
        public void AddError(string _Field, string _Message)
        {
            _Items.Add(new ErrorItem(_Field, _Message));
        }

        public void AddError(ErrorItem _item)
        {
            _Items.Add(_item);
        }

        /// <summary>
        /// Moves rather than copies: the source list is cleared after its items are appended, so it
        /// ends empty.
        /// </summary>
        public void AddError(ErrorList _list)
        {
            foreach (ErrorItem item in _list)
            {
                _Items.Add(item);
            }

            _list.Clear();
        }

        public void Clear()
        {
            _Items.Clear();
        }

        public void Remove(ErrorItem _Item)
        {
            _Items.Remove(_Item);
        }

        public bool HasErrors(string _Field)
        {
            for (int i = 0; i < _Items.Count; i++)
            {
                if (_Items[i].Field == _Field)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Joins every matching message and puts Environment.NewLine after each one. Two errors on
        /// Nom give "m1" + NewLine + "m2" + NewLine, and a field with no errors gives an empty
        /// string.
        /// </summary>
        public string GetMessage(string _Field)
        {
            string message = string.Empty;
            for (int i = 0; i < _Items.Count; i++)
            {
                if (_Items[i].Field == _Field)
                    message += _Items[i].Message + Environment.NewLine;
            }

            return message;
        }
        #endregion
    }
}
