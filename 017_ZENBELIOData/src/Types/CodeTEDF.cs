/*
 * Holds a code as a First part and an optional Second part split from a comma-separated string.
 * Identity rests on First alone: CompareTo, Equals and every comparison operator look only at
 * First, and ToString, Full and the string cast also return only First.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZENBELIO.Data.Types
{
	public struct CodeTEDF : IComparable
	{
		private const string _FORMAT_FIRST = "{0}";

		private string _First;
		private string _Second;

		/// <summary>
		/// Empty has First set to an empty string, unlike default(CodeTEDF) whose First is null;
		/// both print as an empty string.
		/// </summary>
		private static readonly CodeTEDF _Empty = new CodeTEDF(string.Empty);

		public static CodeTEDF Empty
		{
			get { return _Empty; }
		}

		#region Opérateurs

		public static implicit operator CodeTEDF(string _Value)
		{
			return new CodeTEDF() { Full = _Value };
		}

		public static implicit operator string(CodeTEDF _Value)
		{
			return _Value.ToString();
		}

		public static bool operator ==(CodeTEDF _left, CodeTEDF _right)
		{
			return _left.CompareTo(_right) == 0;
		}

		public static bool operator !=(CodeTEDF _left, CodeTEDF _right)
		{
			return _left.CompareTo(_right) != 0;
		}

		public static bool operator >=(CodeTEDF _left, CodeTEDF _right)
		{
			return _left.CompareTo(_right) >= 0;
		}

		public static bool operator <=(CodeTEDF _left, CodeTEDF _right)
		{
			return _left.CompareTo(_right) <= 0;
		}

		public static bool operator >(CodeTEDF _left, CodeTEDF _right)
		{
			return _left.CompareTo(_right) == 1;
		}

		public static bool operator <(CodeTEDF _left, CodeTEDF _right)
		{
			return _left.CompareTo(_right) == -1;
		}
		#endregion

		public string First
		{
			get { return _First; }
			set { _First = value; }
		}

		/// <summary>
		/// The text after the first comma (the equations a code enters), empty when there is none.
		/// </summary>
		public string Second
		{
			get { return _Second ?? string.Empty; }
		}

		/// <summary>
		/// Reading Full goes through ToString, so assigning "A,B" and reading it back gives "A",
		/// while Second keeps "B".
		/// </summary>
		public string Full
		{
			get
			{
				return ToString();
			}

			set
			{
				SetFull(value);
			}
		}
		
		public CodeTEDF(string _First) : this()
		{
			this._First = _First;
		}

		public void SetFull(string _Value)
		{
			// "A,B,C" keeps "A" (and "B" as Second); a string with no comma is kept whole.
			string[] Elementsvalue = _Value.Split(',');
			_First = Elementsvalue[0];
			_Second = Elementsvalue.Length > 1 ? Elementsvalue[1] : string.Empty;
		}

		/// <summary>
		/// Uses ordinal equality on First, while CompareTo compares First in the current culture.
		/// </summary>
		public bool IsMatch(CodeTEDF _Code)
		{
			return _First.Equals(_Code._First);
		}

		public override bool Equals(object obj)
		{
			// The type test comes first, so a non-CodeTEDF object yields false instead of reaching
			// the ArgumentException in CompareTo.
			return obj is CodeTEDF && CompareTo(obj) == 0;
		}
		
		public override string ToString()
		{
			return string.IsNullOrEmpty(_First) ? string.Empty : string.Format(_FORMAT_FIRST, _First);
		}

		public int CompareTo(object obj)
		{
			if (obj == null)
			    throw new ArgumentNullException();

		    if (!(obj is CodeTEDF))
		        throw new ArgumentException("Le paramètre reçu n'est pas un CodeTEDF", "obj");
		    
            CodeTEDF cible = (CodeTEDF)obj;
			// A null First on this side is read as an empty string; the result is the string
			// comparison of the two First values.
			int cmpFirst = (_First ?? string.Empty).CompareTo(cible._First);
			if (cmpFirst != 0)
				return cmpFirst;

			return 0;
		}
	}
}
