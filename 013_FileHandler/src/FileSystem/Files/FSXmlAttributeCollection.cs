using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FileHandler.FileSystem.Files
{
    /// <summary>
    /// Représente une collection d'attributs Xml.
    /// </summary>
    public class FSXmlAttributeCollection : IEnumerable<FSXmlAttribute>
    {
        #region Members
        // Collection de noms des attributs.
        private List<String> _Names = new List<string>();
        // Collection des attributs.
        private List<FSXmlAttribute> _Attributes = new List<FSXmlAttribute>();
        // Noeud correspondant à la collection.
        private FSXmlNode _Parent = null;
        #endregion

        #region External Parameters
        /// <summary>
        /// Retourne la valeur de l'attribut par son nom dans la collection.
        /// </summary>
        /// <param name="_name"></param>
        /// <returns></returns>
        public string this[string _name]
        { get { return _Attributes[_Names.IndexOf(_name)].Value; } set { _Attributes[_Names.IndexOf(_name)].Value = value; } }

        /// <summary>
        /// Retourne la liste des valeurs contenues dans cette collection.
        /// </summary>
        public List<FSXmlAttribute> Items
        { get { return _Attributes; } }

        /// <summary>
        /// Retourne l'objet parent de cette collection.
        /// </summary>
        public FSXmlNode Parent
        { get { return _Parent; } }

        /// <summary>
        /// Retourne TRUE si le noeud Xml possède ou non des attributs.
        /// </summary>
        public bool HasAttributes
        { get { return !(_Attributes.Count == 0); } }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructeur Xml d'une collection d'attributs.
        /// </summary>
        /// <param name="_parent"></param>
        public FSXmlAttributeCollection(FSXmlNode _parent)
        {
            _Parent = _parent;
        } 

        #endregion

        #region External functions

        /// <summary>
        /// Retourne la valeur de l'attribut par son nom dans la collection.
        /// </summary>
        /// <param name="_name"></param>
        /// <returns></returns>
        public FSXmlAttribute GetAttribute(string _name)
        { return _Attributes[_Names.IndexOf(_name)]; }

        /// <summary>
        /// Retourne TRUE si l'attribut est contenu dans cette collection.
        /// </summary>
        /// <param name="_name"></param>
        /// <returns></returns>
        public bool Contains(string _name)
        { return _Names.Contains(_name); }

        /// <summary>
        /// Retourne TRUE si l'attribut est contenu dans cette collection.
        /// </summary>
        /// <param name="_attr"></param>
        /// <returns></returns>
        public bool Contains(FSXmlAttribute _attr)
        { return _Attributes.Contains(_attr); }

        /// <summary>
        /// Ajoute un élément à la collection.
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="_value"></param>
        public void Add(string _name, string _value)
        {
            // _Names and _Attributes are parallel lists, so the name at index i belongs to the
            // attribute at index i, and every add or remove must touch both. Duplicates are not
            // checked: a second attribute with the same name is appended, and lookups by name only
            // ever reach the first one.
            _Names.Add(_name);
            _Attributes.Add(new FSXmlAttribute(_name, _value));
        }

        /// <summary>
        /// Ajoute un élément à la collection.
        /// </summary>
        /// <param name="_attr"></param>
        public void Add(FSXmlAttribute _attr)
        {
            // The name is read once here, and the name list is not refreshed afterwards.
            _Names.Add(_attr.Name);
            _Attributes.Add(_attr);
        }

        /// <summary>
        /// Ajoute un élément à la collection.
        /// </summary>
        /// <param name="_attrs"></param>
        public void Add(FSXmlAttribute[] _attrs)
        {
            // A null element throws when its name is read; elements before it stay added.
            foreach(FSXmlAttribute _attribute in _attrs)
                Add(_attribute);
        }

        /// <summary>
        /// Supprime un attribut de la collection.
        /// </summary>
        /// <param name="_name"></param>
        public void Remove(string _name)
        {
            // The check avoids RemoveAt(-1); an unknown name is silently ignored.
            if (_Names.Contains(_name))
            {
                // The attribute is removed first, while _Names still holds the name at the
                // matching index; swapping the two lines would make the second IndexOf look for a
                // name already gone.
                _Attributes.RemoveAt(_Names.IndexOf(_name));
                _Names.RemoveAt(_Names.IndexOf(_name));
            }
        }

        /// <summary>
        /// Supprime tous les attribus de la collection.
        /// </summary>
        public void Clear()
        {
            _Names.Clear();
            _Attributes.Clear();
        }

        /// <summary>
        /// Retourne cette collection sous forme de page Xml.
        /// </summary>
        /// <returns></returns>
        public string ToXmlText()
        {
            StringBuilder strb = new StringBuilder();
            // With n attributes there are n-1 separating spaces once the trailing one is trimmed;
            // an empty collection gives an empty string.
            foreach (FSXmlAttribute attr in _Attributes)
            { strb.Append(attr.ToString() + " "); }
            return strb.ToString().Trim();
        }

        /// <summary>
        /// Clone la collection d'attributs sans référence.
        /// </summary>
        /// <param name="_parent">Noeud parent désirant le clonage de sa collection.</param>
        /// <returns></returns>
        public FSXmlAttributeCollection Clone(FSXmlNode _parent)
        {
            // The copy belongs to the given parent. Each attribute is a new object, and going
            // through Add keeps the copy's name list aligned.
            FSXmlAttributeCollection attrc = new FSXmlAttributeCollection(_parent);

            for (int i = 0; i < _Attributes.Count; i++)
            { attrc.Add(new FSXmlAttribute(_Attributes[i])); }

            return attrc;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Retourne la formule de contenance de la collection.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Attribute Collection - Count : " + _Attributes.Count.ToString();
        }

        /// <summary>
        /// Vérifie l'égalité avec une collection d'attributs.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj is FSXmlAttributeCollection)
            {
                FSXmlAttributeCollection attrc = (FSXmlAttributeCollection)obj;
                if (_Names.Count != attrc._Names.Count) { return false; }
                // A name missing from the other collection makes IndexOf return -1 and the lookup
                // throw; the catch turns that into false.
                try
                {
                    // Values are matched by name rather than by position, so two collections
                    // holding the same pairs in a different order compare equal.
                    for (int i = 0; i < _Names.Count; i++)
                    {
                        if ((_Attributes[i].Name != attrc.GetAttribute(_Names[i]).Name) ||
                            (_Attributes[i].Value != attrc[_Names[i]])) { return false; }
                    }
                    return true;
                }
                catch { return false; }
            }
            else { return false; }
        }

        /// <summary>
        /// Retourne un entier représentatif de l'objet.
        /// </summary>
        /// <returns>Un hashcode</returns>
        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            hash ^= _Attributes.GetHashCode();

            // A collection created with a null parent throws NullReferenceException here.
            hash ^= _Parent.GetHashCode();

            return hash;
        } 

        #endregion


        #region IEnumerable<FSXmlAttribute> Membres

        /// <summary>
        /// The live list is enumerated, so adding or removing during a foreach makes the enumerator
        /// throw on its next step.
        /// </summary>
        public IEnumerator<FSXmlAttribute> GetEnumerator()
        {
            return _Attributes.GetEnumerator();
        }

        #endregion

        #region IEnumerable Membres

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Attributes.GetEnumerator();
        }

        #endregion
    }
}
