namespace FileHandler.FileSystem.Files
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	
	/// <summary>
	/// Ordered child nodes of one parent. Remove and Find search the whole subtree, while Contains
	/// and IndexOf look only at direct children.
	/// </summary>
	public class FSXmlNodeCollection : IEnumerable<FSXmlNode>
	{
		private List<FSXmlNode> _Childs;
		private FSXmlNode _Parent;
		
		public FSXmlNode this[int _index] { get { return _Childs[_index]; } set { _Childs[_index] = value; } }
		
		/// <summary>
		/// Returns the live list, so changes made through it bypass Insert's index clamping.
		/// </summary>
		public List<FSXmlNode> Items { get { return _Childs; } }
	
		public FSXmlNode Parent { get { return _Parent; } }
		
		/// <summary>
		/// Determines if the collection has or not child XmlNodes.
		/// </summary>
		public Boolean HasChildNodes { get { return !(_Childs.Count == 0); } }

		public FSXmlNodeCollection(FSXmlNode _parent)
		{
			this._Childs = new List<FSXmlNode>();
			this._Parent = _parent;
		}
		
		public Boolean Contains(FSXmlNode _node) { return _Childs.Contains(_node); }
		
		/// <summary>
		/// Adds a new XmlNode to the Collection.
		/// </summary>
		/// <param name="_node">Child XmlNode.</param>
		public void Add(FSXmlNode _node)
		{
			_Childs.Add(_node);
		}

		/// <summary>
		/// Adds an array of XmlNodes to the Collection.
		/// </summary>
		/// <param name="_nodes">Child XmlNodes.</param>
		public void Add(FSXmlNode[] _nodes)
		{
			foreach (FSXmlNode p_node in _nodes) Add(p_node);
		}
		/// <summary>
		/// Removes a child XmlNode from the collection or from any of its descendants.
		/// </summary>
		/// <param name="_node">The child XmlNode that will be removed.</param>
		public bool Remove(FSXmlNode _node)
		{
			if (_Childs.Count == 0) return false;
			// Direct children are checked first. Otherwise each child's subtree is tried in order,
			// and the first removal ends the search. Only one occurrence is removed.
			if (_Childs.Contains(_node)) { _Childs.Remove(_node); return true; }
			else
			{
				if (_Childs.Count != 0)
				{
					for (int p_a = 0; p_a < _Childs.Count; p_a++)
						if (_Childs[p_a].ChildNodes.Remove(_node)) return true;
				}
				return false;
			}
		}
		
		/// <summary>
		/// Clears all child XmlNodes from the collection.
		/// </summary>
		public void Clear()
		{
			_Childs.Clear();
		}

		public FSXmlNode Find(FSXmlNode _model)
		{
			foreach (FSXmlNode p_child in _Childs)
			{
				// Depth-first search: a child is tested before its descendants, and earlier
				// siblings' subtrees before later siblings. Matching uses FSXmlNode.Equals, not
				// reference identity.
				if (p_child.Equals(_model)) return p_child;

				if (p_child.ChildNodes.HasChildNodes)
				{
					FSXmlNode result = null;
					result = p_child.ChildNodes.Find(_model);
					if (result != null) return result;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the index of a node in the collection.
		/// </summary>
		public int IndexOf(FSXmlNode _node) { return _Childs.IndexOf(_node); }
		
		/// <summary>
		/// Insert a node in the collection at a specified index.
		/// </summary>
		public void Insert(int _index, FSXmlNode _node)
		{
			// Out-of-range indexes are clamped: zero or negative inserts at the front, and Count
			// or more appends. With 3 items, Insert(7, n) puts n at index 3.
			if (_index <= 0) _Childs.Insert(0, _node);
			else
				if (_index < _Childs.Count) _Childs.Insert(_index, _node);
				else _Childs.Add(_node);
		}
		
		/// <summary>
		/// Returns a duplicate of the collection.
		/// </summary>
		public FSXmlNodeCollection Clone(FSXmlNode _parent)
		{
			FSXmlNodeCollection new_childs = new FSXmlNodeCollection(_parent);
			// Each child goes through new FSXmlNode(...), so the clone holds new node objects
			// under _parent.
			for (int p_i = 0; p_i < _Childs.Count; p_i++) new_childs.Add(new FSXmlNode(_Childs[p_i]));
			return new_childs;
		}

		/// <summary>
		/// Returns the string representation of the collection.
		/// </summary>
		/// <returns>A string representing the collection.</returns>
		public override string ToString()
		{
			return "Child Collection - Count : " + _Childs.Count.ToString();
		}

		/// <summary>
		/// Equal means the same count and pairwise-equal children in the same order. The parent is
		/// not compared, and any exception counts as unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is FSXmlNodeCollection)
			{
				FSXmlNodeCollection _coll = (FSXmlNodeCollection)obj;
				try
				{
					if (_Childs.Count != _coll.Items.Count) return false;
					for (int p_i = 0; p_i < _Childs.Count; p_i++) if (!this._Childs[p_i].Equals(_coll[p_i])) return false;
					return true;
				}
				catch { return false; }
			}
			else return false;
		}
		public override int GetHashCode()
		{
			int result = base.GetHashCode();
			result = result ^ _Childs.GetHashCode();
			result = result ^ _Parent.GetHashCode();
			return result;
		}

		public IEnumerator<FSXmlNode> GetEnumerator()
		{
			return _Childs.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _Childs.GetEnumerator();
		}
	}

}
