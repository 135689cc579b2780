using System;

namespace Commons.FormManagement.History {
	/// <summary>
	/// History item delegating to an inner history item.
	/// </summary>
	public abstract class HistoryItemWrapper : IHistoryItem {
		readonly IHistoryItem internalHistoryItem;

		/// <summary>
		/// Constructor.
		/// </summary>
		protected HistoryItemWrapper(IHistoryItem internalHistoryItem) {
			// Every member delegates to the inner item, so it is required.
			if (internalHistoryItem == null)
				throw new ArgumentNullException("internalHistoryItem");

			this.internalHistoryItem = internalHistoryItem;
		} // HistoryItemWrapper

		/// <summary>
		/// Short description of the item.
		/// </summary>
		public string DisplayName {
			get { return internalHistoryItem.DisplayName; } // get
		} // DisplayName

		/// <summary>
		/// Restore the item.
		/// </summary>
		public virtual void Restore() {
			internalHistoryItem.Restore();
		} // Restore()

		/// <summary>
		/// Equality and hash code come from the inner item, so a wrapper compares equal to its
		/// inner item and hashes the same.
		/// </summary>
		public override bool Equals(object obj) {
			return internalHistoryItem.Equals(obj);
		} // Equals

		public override int GetHashCode() {
			return internalHistoryItem.GetHashCode();
		} // GetHashCode
	} // class HistoryItemWrapper
} // namespace Commons.FormManagement.History
