/*
 * Declares the callback signature SQLiteDatabase uses to raise its DataModified event.
 */
namespace FileHandler.Database
{
	#region Delegates
	public delegate void SQLiteDatabaseEventHandler(SQLiteDatabase _database);
	#endregion
}
