using System;
using System.Text;

namespace FileHandler.FileSystem.Files
{
	/// <summary>
	/// Represents an node in an xml tree.
	/// </summary>
	public class FSXmlNode : ICloneable
	{
		protected string _Name;
		/// <summary>
		/// Name of the node obj.
		/// </summary>
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}

		protected string _Value;
		/// <summary>
		/// Value of the node obj.
		/// </summary>
		public string Value
		{
			get
			{
				return _Value;
			}
			set
			{
				_Value = value;
			}
		}

		protected FSXmlAttributeCollection _Attributes;
		/// <summary>
		/// Attribute list of the node obj.
		/// </summary>
		public FSXmlAttributeCollection Attributes
		{
			get
			{
				return _Attributes;
			}
			set
			{
				_Attributes = value;
			}
		}

		protected FSXmlNodeCollection _ChildNodes;
		/// <summary>
		/// Childnode list of the node obj.
		/// </summary>
		public FSXmlNodeCollection ChildNodes
		{
			get
			{
				return _ChildNodes;
			}
			set
			{
				_ChildNodes = value;
			}
		}

		protected FSXmlNode _Parent;

		protected FSXmlDocument _Document;

		public FSXmlDocument Document
		{
			get
			{
				return _Document;
			}
		}

		//Constructors
		/// <summary>
		/// Creates a copy of a FSXmlNode object.
		/// </summary>
		public object Clone()
		{
			return new FSXmlNode(this);
		}

		/// <summary>
		/// Creates a new xml node obj.
		/// </summary>
		/// <param name="_name">Name the node will have.</param>
		public FSXmlNode(FSXmlDocument _document, string _name)
		{
			// Value starts as an empty string, so a new node without children writes as a
			// self-closing tag.
			_Document = _document;
			_Name = _name;
			_Value = "";
			_ChildNodes = new FSXmlNodeCollection(this);
			_Attributes = new FSXmlAttributeCollection(this);
		}

		public FSXmlNode(FSXmlDocument _document, string _name, string _value, FSXmlNode[] _childs, FSXmlAttribute[] _attributes)
		{
			_Document = _document;
			_Name = _name;
			_Value = _value;
			_ChildNodes = new FSXmlNodeCollection(this);
			// Null arrays leave the collections empty.
			if (_childs != null) _ChildNodes.Add(_childs);
			_Attributes = new FSXmlAttributeCollection(this);
			if (_attributes != null) _Attributes.Add(_attributes);
		}

		/// <summary>
		/// Creates a copy of a FSXmlNode object.
		/// </summary>
		/// <param name="_tocopy">Object that you want to make a copy of.</param>
		public FSXmlNode(FSXmlNode _tocopy)
		{
			_Name = _tocopy.Name;
			_Value = _tocopy.Value;
			// Children and attributes are rebuilt through Clone with this node as owner; the
			// Document is taken over as is.
			_ChildNodes = _tocopy.ChildNodes.Clone(this);
			_Attributes = _tocopy.Attributes.Clone(this);
			_Document = _tocopy.Document;
		}

		//Methods
		
		/// <summary>
		/// Returns the content of the node as xml valid string.
		/// </summary>
		public string ToXmlText()
		{
			return ToXmlText(0);
		}

		/// <summary>
		/// Each indent level adds one tab, so level 2 prefixes two tabs to the opening and closing
		/// tags.
		/// </summary>
		public virtual string ToXmlText(int _indentlevel)
		{
			string indentation = "";
			for (int i = 0; i < _indentlevel; i++)
				indentation += "\t";
			StringBuilder sb = new StringBuilder();
			if (_Attributes.HasAttributes)
				sb.Append(indentation + "<" + _Name + " " + _Attributes.ToXmlText());
			else
				sb.Append(indentation + "<" + _Name);
			// A node with children never writes its Value, only the children, each on its own line
			// one level deeper. For example, "a" with child "b" at level 0 gives "<a>", then "\t<b
			// />", then "</a>".
			if (_ChildNodes.HasChildNodes)
			{
				sb.Append(">");
				foreach (FSXmlNode node in _ChildNodes)
					sb.Append(Environment.NewLine + node.ToXmlText(_indentlevel + 1));
				sb.Append(Environment.NewLine + indentation + "</" + _Name + ">");
				return sb.ToString();
			}
			else
			{
				// An empty value gives a self-closing tag such as "<a />". A null value is not
				// equal to "", so it gives "<a></a>".
				if (_Value != "")
					sb.Append(">" + _Value + "</" + _Name + ">");
				else
					sb.Append(" />");
				return sb.ToString();
			}
		}

		public FSEditableXmlNode Edit()
		{
			return new FSEditableXmlNode(this);
		}

		/// <summary>
		/// Copies the edited name, value, children and attributes back, rebuilding the collections
		/// with this node as owner. The Document does not change.
		/// </summary>
		public void Edit(FSEditableXmlNode _node)
		{
			_Name = _node.Name;
			_Value = _node.Value;
			_ChildNodes = _node.ChildNodes.Clone(this);
			_Attributes = _node.Attributes.Clone(this);
		}

		/// <summary>
		/// Represents the node as a string.
		/// </summary>
		public override string ToString()
		{
			return "<" + _Name + ">";
		}

		
		/// <summary>
		/// Compares 2 XmlNodeObjects with eachother. Returns true of their is an equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is FSXmlNode)
			{
				FSXmlNode node;
				try
				{
					node = (FSXmlNode)obj;
					// Equality also needs the same Document, and compares attributes and children
					// through their collections' Equals.
					if (node.Name == _Name && node.Value == _Value && node.Document == _Document && node.Attributes.Equals(_Attributes) && node.ChildNodes.Equals(_ChildNodes)) return true;
				}
				
				catch
				{
					return false;
				}
			}

			// Null and objects that are not an FSXmlNode are never equal.
			return false;
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			hash ^= _Name.GetHashCode();
			hash ^= _Value.GetHashCode();
			hash ^= _Attributes.GetHashCode();
			hash ^= _ChildNodes.GetHashCode();
			return hash;
		}
	}
}
