/*
 * Defines records that track unsaved changes, write or remove themselves through a SQLiteDatabase,
 * and report each state change through events.
 */
namespace FileHandler.Database
{
	using System;
	
	/// <summary>
	/// The handler receives the object whose state changed.
	/// </summary>
	public delegate void SQLiteDatabaseObjectEventHandler(ISQLiteDatabaseObject _sender);
	public interface ISQLiteDatabaseObject
	{
		#region Properties
		Boolean IsDirty { get; }
		#endregion
		#region Functions
		void Update(SQLiteDatabase _database);
		void Delete(SQLiteDatabase _database);
		void RevokeDirtyState();
		#endregion
		#region Delegates and Events
		event SQLiteDatabaseObjectEventHandler GotDirty;
		event SQLiteDatabaseObjectEventHandler GotCleaned;
		event SQLiteDatabaseObjectEventHandler RecordUpdated;
		event SQLiteDatabaseObjectEventHandler RecordDeleted;
		#endregion
	}
}
