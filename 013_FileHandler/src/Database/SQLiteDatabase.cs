namespace FileHandler.Database
{
	using System;
	using System.Data.SQLite;
	using System.IO;
	using System.Linq;

	public class SQLiteDatabase
	{
		#region Fields
		private String _ConnectionString;
		
		private SQLiteConnection _Conn;
		private SQLiteDataReader _Reader;
		private SQLiteCommand    _Comm;
		private FileSystemWatcher _Watcher;
		#endregion
		
		#region Properties
		public String ConnectionString { get { return _ConnectionString; } set { _ConnectionString = value; } }
		
		/// <summary>
		/// Gets the data reader from the database connection.
		/// </summary>
		public SQLiteDataReader Reader { get { return _Reader; } }
		
		/// <summary>
		/// Gets or sets wheter or not the database class is monitoring the database file.
		/// </summary>
		public Boolean MonitorFileChanges { get { return _Watcher.EnableRaisingEvents; } set { _Watcher.EnableRaisingEvents = value; } }
		#endregion
		
		#region Constructors
		public SQLiteDatabase(String _filepath)
		{
			_ConnectionString = "Data Source=" + _filepath + ";Version=3;";
			_Watcher          = new FileSystemWatcher(Path.GetDirectoryName(_filepath), Path.GetFileName(_filepath));
			_Watcher.NotifyFilter = NotifyFilters.LastWrite;
			_Watcher.Changed  += new FileSystemEventHandler(DatabaseFile_Changed);
		}
		#endregion
		
		#region Connection Functions
		/// <summary>
		/// Opens a connection to the database.
		/// </summary>
		void OpenConnection() { if (_Conn == null) _Conn = new SQLiteConnection(_ConnectionString); _Conn.Open(); }
		
		/// <summary>
		/// Closes the database connection.
		/// </summary>
		void CloseConnection() { if (_Conn != null) _Conn.Close(); }
		#endregion

		#region Execution Functions
		/// <summary>
		/// Begins a database read operation, after waits for EndRead in order to close the connection.
		/// </summary>
		/// <param name="_command">The string command used to retreive a serie of records.</param>
		public void BeginRead(String _command)
		{
			OpenConnection();
			// make sure no database reader is openned at moment
			if (_Reader == null || _Reader.IsClosed & _Reader != null)
			{
				_Comm = new SQLiteCommand(_command, _Conn);
				// A failed command closes the connection, so the next call can open it again.
				try { _Reader = _Comm.ExecuteReader(); }
				catch { CloseConnection(); throw; }
				finally { _Comm.Dispose(); _Comm = null; }
			}
			else throw new Exception("Cannot start reading while data reader is openned");
		}
		
		/// <summary>
		/// Ends the database read operation, by closing out the connection.
		/// </summary>
		public void EndRead() { _Reader.Close(); CloseConnection(); }
		
		public void ExecuteCommand(String _command)
		{
			OpenConnection();
			_Comm = new SQLiteCommand(_command, _Conn);
			// A failed command still closes the connection, so the next call can open it again.
			try { _Comm.ExecuteNonQuery(); }
			finally { _Comm.Dispose(); _Comm = null; CloseConnection(); }
		}
		
		public void ExecuteScript(String _filepath)
		{
			ExecuteCommand(File.ReadAllText(_filepath));
		}
		
		public Object ExecuteScalar(String _command)
		{
			OpenConnection();
			_Comm = new SQLiteCommand(_command, _Conn);
			// A failed command still closes the connection, so the next call can open it again.
			try { return _Comm.ExecuteScalar(); }
			finally { _Comm.Dispose(); _Comm = null; CloseConnection(); }
		}
		#endregion
		
		#region Handling Functions
		
		#region EventHandling
		protected virtual void DatabaseFile_Changed(Object sender, FileSystemEventArgs e)
		{
			OnDataModified();
		}
		protected virtual void OnDataModified()
		{
			if (DataModified != null) DataModified(this);
		}
		#endregion
		#endregion
		#region Delegates and Events
		public event SQLiteDatabaseEventHandler DataModified;
		#endregion
	}
}
