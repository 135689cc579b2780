using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Commons.FormManagement.Navigation {
	// Used to display navigation items in a list.
	// Feature : Model/View hidden.
	public class NavigationItemList : UserControl {
		/// <summary>
		/// Empty item list used by default.
		/// </summary>
		static readonly List<NavigationItem> EMPTY_ITEMS_LIST = new List<NavigationItem>(0);

		/// <summary>
		/// Maps each displayed row back to its item. Keyed by the row instances built in
		/// updateDisplay and rebuilt with them.
		/// </summary>
		readonly Dictionary<ListViewItem, NavigationItem> itemsAssociation;
		List<NavigationItem> navigationItems;

		private readonly object selectionConfirmedEventLock = new object();
		private IContainer components;
		private ListView list;

		/// <summary>
		/// The item selected.
		/// </summary>
		public NavigationItem SelectedItem {
			// MultiSelect is off, so at most one row is selected.
			get {
				if (list.SelectedItems.Count == 0)
					return null;
				return itemsAssociation[list.SelectedItems[0]];
			} // get
		} // SelectedItem

		/// <summary>
		/// Items displayed
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<NavigationItem> NavigationItems {
			get { return navigationItems; }
			set {
				// A null value falls back to the shared empty list; any other sequence is copied,
				// so later changes to the caller's collection do not reach the display.
				navigationItems = value == null ?
					EMPTY_ITEMS_LIST : new List<NavigationItem>(value);
				navigationItems.Sort(compareNavigationItem);
				updateDisplay();
			} // set
		} // NavigationItems

		/// <summary>
		/// Constructor.
		/// </summary>
		public NavigationItemList() : base() {
			// Required.
			InitializeComponent();

			itemsAssociation = new Dictionary<ListViewItem, NavigationItem>();
			navigationItems = EMPTY_ITEMS_LIST;
			list.DoubleClick += onListDoubleClick;
			list.KeyUp += onListKeyUp;
			// The columns exist only after InitializeComponent, so the first width pass comes
			// last.
			updateWidth();
		} // NavigationItemList

		/// <summary>
		/// Clear the selection.
		/// </summary>
		public void ClearSelection() {
			list.SelectedItems.Clear();
		} // ClearSelection

		/// <summary>
		/// Select the item corresponding to the request. Ignore this action
		/// if there is no match.
		/// </summary>
		/// <remarks>
		///		The controller might authorize partial request while one character
		///		is sufficient to select an item. In this case, the index is the
		///		last entry matching the request first character.
		/// </remarks>
		public void TrySelectItem(string request) {
			// First clearing the selection.
			list.SelectedItems.Clear();

			// Return if the request is empty.
			if (string.IsNullOrEmpty(request))
				return;

			// This case is ignored by the algorithm.
			request = request.ToUpper();

			int index = 0;
			ListViewItem selectedItem = null;
			string currentMatchingString = string.Empty;
			bool stateChanged = true;

			// Lengthens the matched prefix one character at a time, resuming from the last
			// position. Stops when the whole request is used, the list end is reached, or a longer
			// prefix matches no row. Example: rows AB, AC, BA and request "AX": "A" selects
			// AB, no row starts with "AX", the selection is unchanged and AB stays selected.
			while (stateChanged && index < list.Items.Count
				&& currentMatchingString.Length < request.Length) {
				// Find the item matching the current character(s) in the request.
				currentMatchingString = request.Substring(0, currentMatchingString.Length + 1);
				// Binary search over the rows from the current index on, relying on the order set
				// in updateDisplay. Afterwards the index moves to the first row not ordering
				// before the prefix, and that row is kept only if it starts with the prefix.
				int beginIndex = index, endIndex = list.Items.Count - 1;
				bool match = false;

				// Dichotomy search.
				do {
					index = (beginIndex + endIndex) / 2;
					// Both sides are upper-cased, so case does not affect the comparison.
					int compareValue = list.Items[index].Text.ToUpper().CompareTo(currentMatchingString);
					if (compareValue < 0)
						beginIndex = index + 1;
					else if (compareValue > 0)
						endIndex = index - 1;
					else
						match = true;
				} while (beginIndex <= endIndex && !match);

				// Find the first item matching if the state matches.
				while (index > 0 && list.Items[index - 1].Text.ToUpper().CompareTo(currentMatchingString) >= 0)
					index--;

				// Find the last item matching.
				while (index < list.Items.Count && list.Items[index].Text.ToUpper().CompareTo(currentMatchingString) < 0)
					index++;

				// Update the selection if the action resulted in a match.
				if (index >= 0 && index < list.Items.Count
					&& list.Items[index].Text.StartsWith(currentMatchingString, StringComparison.InvariantCultureIgnoreCase))
					selectedItem = list.Items[index];

				// The loop ends once a longer prefix matches nothing; a prefix keeping the same
				// row goes on, so a later exact match can still be reached.
				stateChanged = index >= 0 && index < list.Items.Count
					&& list.Items[index].Text.StartsWith(currentMatchingString, StringComparison.InvariantCultureIgnoreCase);
			} // while

			// The selection was cleared at the start, so a request matching nothing leaves no row
			// selected.
			if (selectedItem != null) {
				selectedItem.Selected = true;
				selectedItem.EnsureVisible();
			} // selectedItem
		} // TrySelectItem

		/// <summary>
		/// Handlers are attached to the inner ListView, so the sender they receive is the ListView,
		/// not this control.
		/// </summary>
		public event EventHandler SelectedItemChanged {
			add { list.SelectedIndexChanged += value; }
			remove { list.SelectedIndexChanged -= value; }
		} // SelectedItemChanged

		/// <summary>
		/// Throwned when the selection has been confirmed
		/// by the user (from double click or return key).
		/// </summary>
		public event EventHandler SelectionConfirmed;

		// Resize, update width.
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			// Keeps the second column filling the new width.
			updateWidth();
		} // OnResize

		// Lexical ordering of items.
		int compareNavigationItem(NavigationItem a, NavigationItem b) {
			// Null items sort after all others.
			if (a == null)
				return b == null ? 0 : 1;
			if (b == null)
				return a == null ? 0 : -1;
			// Culture-sensitive comparison; abbreviations are never null because NavigationItem
			// rejects them.
			return a.Abreviation.CompareTo(b.Abreviation);
		} // compareNavigationItem

		// Updates the displayed list.
		void updateDisplay() {
			// Rows and the association map are rebuilt together, so no stale row resolves to an
			// item.
			this.SuspendLayout();
			list.Items.Clear();
			itemsAssociation.Clear();

			foreach (NavigationItem item in navigationItems) {
				ListViewItem node = new ListViewItem(item.Abreviation);
				node.SubItems.Add(new ListViewItem.ListViewSubItem(node, item.DisplayName));
				itemsAssociation.Add(node, item);
				list.Items.Add(node);
			} // foreach

			// The ListView sorts by row text, the abbreviation; the binary search in TrySelectItem
			// depends on this order.
			list.Sorting = SortOrder.Ascending;
			list.Sort();
			this.ResumeLayout();
			// Column widths depend on the new content.
			updateWidth();
		} // updateDisplay

		// Change the width of the columns to take the available space.
		void updateWidth() {
			this.SuspendLayout();
			// The first column fits its content and the second takes the rest. Example: a
			// 150-pixel control with a 40-pixel first column, a 17-pixel scroll bar and a 2-pixel
			// border leaves 91 pixels.
			list.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
			list.Columns[1].Width = this.Width - list.Columns[0].Width
				- SystemInformation.VerticalScrollBarWidth
				- SystemInformation.Border3DSize.Width;
			this.ResumeLayout();
		} // updateWidth

		// Sending confirmation on double-click.
		void onListDoubleClick(object sender, EventArgs e) {
			checkConfirmation();
		} // onListDoubleClick(object, EventArgs)

		// Sending confirmation on return key, if preferables.
		void onListKeyUp(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return)
				checkConfirmation();
		} // onListKeyUp

		// Check if an item is selected and if so, fire the SelectionConfirmed event
		void checkConfirmation() {
			// Confirmation is only raised with a row selected, so handlers can read SelectedItem
			// without a null check.
			if (SelectedItem != null)
				fireSelectionConfirmed();
		} // checkConfirmation

		// Fires the SelectionConfirmed event.
		protected void fireSelectionConfirmed() {
			if (SelectionConfirmed != null) {
				EventHandler handler;
				// Same copy-then-invoke pattern, on a private lock object.
				lock (selectionConfirmedEventLock) {
					handler = SelectionConfirmed;
				} // thread blocking
				if (handler != null)
					handler(this, EventArgs.Empty);
			} // if
		} // fireSelectionConfirmed

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		} // Dispose

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.list = new System.Windows.Forms.ListView();
			ColumnHeader columnHeader1 = new ColumnHeader();
			ColumnHeader columnHeader2 = new ColumnHeader();
			this.SuspendLayout();
			// 
			// list
			// 
			this.list.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.list.Columns.AddRange(new ColumnHeader[] {
			columnHeader1,
			columnHeader2});
			this.list.Dock = System.Windows.Forms.DockStyle.Fill;
			this.list.FullRowSelect = true;
			this.list.GridLines = true;
			this.list.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.list.HideSelection = false;
			this.list.Location = new System.Drawing.Point(0, 0);
			this.list.MultiSelect = false;
			this.list.Name = "list";
			this.list.Size = new System.Drawing.Size(150, 150);
			this.list.TabIndex = 0;
			this.list.UseCompatibleStateImageBehavior = false;
			this.list.View = System.Windows.Forms.View.Details;
			// 
			// NavigationItemList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.list);
			this.Name = "NavigationItemList";
			this.ResumeLayout(false);
		} // InitializeComponent
		#endregion
	} // class NavigationItemList : UserControl
} // namespace Commons.FormManagement.Navigation
