namespace FileHandler.FileSystem.Files
{
	/// <summary>
	/// Represents a xml attribute obj.
	/// </summary>
	public class FSXmlAttribute
	{
		private string _Name;
		/// <summary>
		/// Name of the FSXmlAttribute obj.
		/// </summary>
		public string Name
		{
			get
			{
				return _Name;
			}
		}

		private string _Value;
		/// <summary>
		/// Value of the FSXmlAttribute obj. If null, null will be returned. Null in the constructors will keep this object null, empty string will cause this object to have an empty string as value.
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

		/// <summary>
		/// Return if the attribute has a value. This means if value is not null.
		/// </summary>
		public bool HasValue
		{
			get
			{
				// Only null counts as no value; an empty string is a value.
				return _Value != null;
			}
		}

		/// <summary>
		/// Creates a FSXmlAttribute with a name and an empty string as value.
		/// </summary>
		/// <param name="_name">Name for the FSXmlAttribute.</param>
		public FSXmlAttribute(string _name)
		{
			_Name = _name;
			// Empty string, not null, so HasValue is true for this constructor.
			_Value = "";
		}

		/// <summary>
		/// Creates a FSXmlAttribute with a name and a value. Keep value null if you don't want a value. Use and empty string if you need an empty string as value.
		/// </summary>
		/// <param name="_name">Name for the FSXmlAttribute.</param>
		/// <param name="_value">Value for FSXmlAttribute</param>
		public FSXmlAttribute(string _name, string _value)
		{
			_Name = _name;
			_Value = _value;
		}

		/// <summary>
		/// Creates a copy of a FSXmlAttribute.
		/// </summary>
		public FSXmlAttribute(FSXmlAttribute _tocopy)
		{
			_Name = _tocopy.Name;
			_Value = _tocopy.Value;
		}

		/// <summary>
		/// Returns the FSXmlAttribute in a valid xml attribute.
		/// </summary>
		public override string ToString()
		{
			// Concatenation writes null as nothing, so a null and an empty value both print as
			// name="". The value is escaped for use inside the quotes.
			return _Name + "=\"" + System.Security.SecurityElement.Escape(_Value) + "\"";
		}
	}
}
