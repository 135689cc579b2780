using System;

namespace Commons.Logging
{
	/// <summary>
	/// représente un message à logguer
	/// </summary>	
	public class LogItem : IComparable, IDisposable
	{
		/// <summary>
		/// le format pour la fonction ToString
		/// </summary>
		const string _TOSTRING_FORMAT = "{0} - {1} : {2}";
		private DateTime _TimeStamp;
		private string _Source;
		private string _Description;
		public static LogItem Create(string _Source, string _Description)
		{
			// Timestamp comes from local time (DateTime.Now), so items created in the same clock
			// tick get equal timestamps.
			return new LogItem( _Source, DateTime.Now, _Description);
		}
		public static LogItem Create(string _Source, string _Format, params string[] _args)
		{
			// The arguments are passed to string.Format as an object array; a null _Format throws
			// ArgumentNullException, and a placeholder beyond the argument count throws
			// FormatException.
			return new LogItem( _Source, DateTime.Now, string.Format( _Format, _args));
		}
		#region accesseurs
		public DateTime TimeStamp { get{return this._TimeStamp;} }
		public string Source { get{return this._Source;} }
		public string Description { get{return this._Description;} }
		#endregion
		#region IComparable Members

		public int CompareTo(object obj)
		{
			if( obj is LogItem)
			{
				LogItem _tempo = (LogItem)obj;
				// The comparison is reversed (other against this), so sorting puts the newest item
				// first.
				return _tempo.TimeStamp.CompareTo(this._TimeStamp);
			}
			else
			{
				// Any non-LogItem, including null, throws instead of sorting null first as
				// IComparable usually allows.
				throw (new ArgumentException("l'objet n'est pas un 'LogItem'", "obj"));
			}
		}

		#endregion
		#region IDisposable Members

		/// <summary>
		/// libère les ressources utilisées
		/// </summary>
		public void Dispose()
		{
			//rien à faire sur cette classe
		}

		#endregion
		/// <summary>
		/// constructeur 
		/// </summary>
		/// <param name="_Source"></param>
		/// <param name="_Description"></param>
		public LogItem(string _Source, System.DateTime _TimeStamp, string _Description)
		{
			this._Source = _Source;
			this._TimeStamp = _TimeStamp;
			this._Description = _Description;
		}
		/// <summary>
		/// affichage facile
		/// </summary>
		/// <returns>l'affichage formaté pour visu humaine</returns>
		public override string ToString()
		{
			// The timestamp is formatted with the current culture's default DateTime format.
			return( string.Format( _TOSTRING_FORMAT, this._Source, this._TimeStamp, this._Description));
		}

	}
}
