using System;
using System.Collections.Generic;
using System.Linq;

namespace Commons.FormManagement.History {
	/// <summary>
	/// List to manipulate form changement.
	/// </summary>
	/// <remarks>
	/// For insertion: (-) => (x) => () <=> (x, -) => () <=> (x) <=> () =>  (x) <=> ().
	/// For removal :  (-, x) => () <=> (x) => () <=> (-) =>  () <=> () <=> ().
	/// </remarks>
	public class MutableHistoryList : IHistoryList {
		private readonly Stack<IHistoryItem> previousItems, nextItems;

		public MutableHistoryList() : base() {
			previousItems = new Stack<IHistoryItem>();
			nextItems = new Stack<IHistoryItem>();
		} // MutableHistoryList

		public IEnumerable<IHistoryItem> PreviousItems {
			get { return previousItems; } // get
		} // PreviousItems

		public IEnumerable<IHistoryItem> NextItems {
			get { return nextItems; } // get
		} // NextItems

		public void Previous() {
			// Restores the top entry, which takes it off the stack.
			if (previousItems.Count > 0)
				previousItems.Peek().Restore();
		} // Previous

		public void Next() {
			if (nextItems.Count > 0)
				nextItems.Peek().Restore();
		} // Next

		public IHistoryItem BuildHistoryItem(string displayName) {
			return new MutableHistoryItem(this, displayName);
		} // BuildHistoryItem


		public void Add(IHistoryItem item) {
			if (item == null)
				throw new ArgumentNullException("item");

			// A new entry discards the forward history.
			previousItems.Push(item);
			nextItems.Clear();
		} // Add

		public void AddNext(IHistoryItem item) {
			if (item == null)
				throw new ArgumentNullException("item");

			// Unlike Add, keeps the existing forward entries.
			nextItems.Push(item);
		} // AddNext

		private void move(IHistoryItem item) {
			// Items found in neither stack are ignored; matching uses Equals.
			if (previousItems.Contains(item))
				move(item, previousItems, nextItems);
			else if (nextItems.Contains(item))
				move(item, nextItems, previousItems);
		} // move

		private void move(IHistoryItem target,
			Stack<IHistoryItem> source, Stack<IHistoryItem> destination) {

			IHistoryItem item;
			// The target is popped and dropped, not moved. Example: previous holds A, B, C with C
			// on top; restoring B moves C to next and leaves only A in previous.
			while (!(item = source.Pop()).Equals(target))
				destination.Push(item);
		} // move

		public void Clear() {
			previousItems.Clear();
			nextItems.Clear();
		} // Clear

		// This item removes himself from the list when he is restored.
		class MutableHistoryItem : IHistoryItem {
			MutableHistoryList historyList;
			readonly string displayName;

			public MutableHistoryItem(MutableHistoryList list, string displayName) {
				historyList = list;
				this.displayName = StringUtils.Default(displayName);
			} // MutableHistoryItem

			public string DisplayName {
				get { return displayName; } // get
			} // DisplayName

			public void Restore() {
				historyList.move(this);
				// After restoring, the item no longer refers to the list.
				historyList = null;
			} // Restore
		} // class MutableHistoryItem
	} // class MutableHistoryList
} // namespace Commons.FormManagement.History
