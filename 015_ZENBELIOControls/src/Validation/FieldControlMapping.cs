/*
 * Keeps a one-way map from field names to control names, with a linear reverse lookup, and
 * enumerates the field names. An unmapped name makes the indexer getter throw, while Remove and
 * the TryGet methods accept it.
 */
using System.Collections.Generic;

namespace ZENBELIO.Controls.Validation
{
    public class FieldControlMapping : IEnumerable<string>
    {
        Dictionary<string, string> _Map;
        public string this[string _FieldName]
        {
            // Throws KeyNotFoundException for a field that is not mapped; TryGetControlName avoids
            // that.
            get { return _Map[_FieldName]; }
            set { AddOrReplace(_FieldName, value); }
        }
        public FieldControlMapping()
        {
            _Map = new Dictionary<string, string>();
        }
        public void AddOrReplace(string _FieldName, string _ControlName)
        {
            if (_Map.ContainsKey(_FieldName))
            {
                _Map[_FieldName] = _ControlName;
                return;
            }
            _Map.Add(_FieldName, _ControlName);
        }
        public void Remove(string _FieldName)
        {
            if (_Map.ContainsKey(_FieldName))
            {
                _Map.Remove(_FieldName);
            }
        }
        public bool TryGetControlName(string _FieldName, out string _ControlName)
        {
            if(_Map.ContainsKey(_FieldName))
            {
                _ControlName = _Map[_FieldName];
                return true;
            }
            // On a miss the out value is the empty string, not null.
            _ControlName = string.Empty;
            return false;
        }
        public bool TryGetFieldName(string _ControlName, out string _FieldName)
        {
            // ContainsValue and the loop each scan the map; if several fields share one control
            // name, the first key in enumeration order is returned.
            if (_Map.ContainsValue(_ControlName))
            {
                foreach(string k in _Map.Keys)
                {
                    if (_Map[k] == _ControlName)
                    {
                        _FieldName = k;
                        return true;
                    }
                }
            }
            _FieldName = string.Empty;
            return false;
        }
        #region IEnumerable<string> Members

        public IEnumerator<string> GetEnumerator()
        {
            // Yields field names only; the enumerator throws if the map is changed while it is
            // being iterated.
            return _Map.Keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Map.Keys.GetEnumerator();
        }

        #endregion
    }
}
