/*
 * Navigation view that pairs a request text box, an OK button and a NavigationItemList. Typing
 * selects the best-matching row through TrySelectItem, and picking a row copies its abbreviation
 * into the text box; a shared flag stops these two updates from triggering each other. Return in
 * the text box, the OK button, or a confirmed row (double-click or Return) sets Request and raises
 * RequestSent. The same items feed both the list and the text box's append-style autocomplete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Commons.FormManagement.Navigation {
	/// <summary>
	/// Provides an interface to transversal forms.
	/// </summary>
	public class SimpleNavigationView : NavigationView {
		/// <summary>
		/// Rebuilt from the item abbreviations each time Items is set; a null value leaves it
		/// empty.
		/// </summary>
		class AbreviationAutoCompleteSource : AutoCompleteStringCollection {
			public IEnumerable<NavigationItem> Items {
				set {
					Clear();
					if (value != null)
						foreach (NavigationItem item in value)
							Add(item.Abreviation);
				} // set
			} // Items
		} // class AbreviationAutoCompleteSource

		// Prevents reentrant updates between the text and the list.
		private bool requestUpdating;

		// Modifiable elements.
		readonly AbreviationAutoCompleteSource autoCompleteSource;

		// Designer support.
		private IContainer components;
		private Button btnOk;
		private NavigationItemList itemsList;
		private TextBox txtRequest;

		/// <summary>
		/// Items displayed in the list.
		/// </summary>
		public override IEnumerable<NavigationItem> NavigationItems {
			get { return itemsList.NavigationItems; }
			set {
				// Both the list and the autocomplete source are refreshed, so suggestions match
				// the displayed rows.
				itemsList.NavigationItems = value;
				autoCompleteSource.Items = value;
			} // set
		} // NavigationItems

		/// <summary>
		/// Constructor.
		/// </summary>
		public SimpleNavigationView() : base() {
			// Required for Windows.Forms Class Composition Designer support
			this.InitializeComponent();

			// Model construction.
			autoCompleteSource = new AbreviationAutoCompleteSource();

			// Event management.
			this.itemsList.SelectedItemChanged += itemsListSelectionChanged;
			this.itemsList.SelectionConfirmed += itemsListSelectionConfirmed;

			this.btnOk.Click += okClick;

			this.txtRequest.KeyDown += textRequestSent;
			this.txtRequest.TextChanged += textChanged;

			// Misc.
			txtRequest.AutoCompleteCustomSource = autoCompleteSource;

			requestUpdating = false;
		} // SimpleNavigationView

		/// <summary>
		/// Initializes the view.
		/// </summary>
		public override void Initialize() {
			base.Initialize();
			this.txtRequest.Clear();
			this.itemsList.ClearSelection();
		} // Initialize

		#region Event functions management
		// Selection changed, update the text request.
		private void itemsListSelectionChanged(object sender, EventArgs e) {
			// Already being updated.
			if (requestUpdating)
				return; // if

			// Setting Text raises TextChanged; the flag makes textChanged return at once instead
			// of reselecting from the new text.
			requestUpdating = true;
			if (itemsList.SelectedItem != null)
				txtRequest.Text = itemsList.SelectedItem.Abreviation;
			else
				txtRequest.Text = string.Empty;
			requestUpdating = false;
		} // itemsListSelectionChanged

		// Double-click or return on selection, sending request.
		private void itemsListSelectionConfirmed(object sender, EventArgs e) {
			// The list raises SelectionConfirmed only when a row is selected, so SelectedItem is
			// not null here.
			Request = itemsList.SelectedItem.Abreviation;
			fireRequestSent();
		} // itemsListSelectionConfirmed

		private void okClick(object sender, EventArgs e) {
			// Sends the raw text, which may be empty or match no item.
			Request = txtRequest.Text;
			fireRequestSent();
		} // okClick

		// Check if a request is sent from user.
		private void textRequestSent(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				Request = txtRequest.Text;
				fireRequestSent();
			} // if
		} // textRequestSent

		// Update list selection.
		private void textChanged(object sender, EventArgs e) {
			// Already being updated.
			if (requestUpdating)
				return; // if
			requestUpdating = true;

			// TrySelectItem changes the list selection, and without the flag the
			// SelectedItemChanged handler would rewrite the text being typed.
			itemsList.TrySelectItem(txtRequest.Text);

			requestUpdating = false;
		} // textChanged
		#endregion Event functions management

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
			this.txtRequest = new System.Windows.Forms.TextBox();
			this.itemsList = new Commons.FormManagement.Navigation.NavigationItemList();
			this.btnOk = new System.Windows.Forms.Button();
			System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			//
			// tableLayoutPanel1.
			//
			tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
			tableLayoutPanel1.ColumnCount = 2;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.Controls.Add(this.txtRequest, 0, 0);
			tableLayoutPanel1.Controls.Add(this.itemsList, 0, 1);
			tableLayoutPanel1.Controls.Add(this.btnOk, 1, 0);
			tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 2;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.Size = new System.Drawing.Size(337, 250);
			tableLayoutPanel1.TabIndex = 2;
			//
			// txtRequest.
			//
			this.txtRequest.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.txtRequest.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			this.txtRequest.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRequest.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtRequest.Location = new System.Drawing.Point(3, 3);
			this.txtRequest.Name = "txtRequest";
			this.txtRequest.Size = new System.Drawing.Size(291, 20);
			this.txtRequest.TabIndex = 0;
			//
			// itemsList.
			//
			this.itemsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tableLayoutPanel1.SetColumnSpan(this.itemsList, 2);
			this.itemsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.itemsList.Location = new System.Drawing.Point(3, 31);
			this.itemsList.Name = "itemsList";
			this.itemsList.Size = new System.Drawing.Size(331, 216);
			this.itemsList.TabIndex = 2;
			//
			// btnOk.
			//
			this.btnOk.AutoSize = true;
			this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
			this.btnOk.Location = new System.Drawing.Point(300, 3);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(34, 22);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "[OK]";
			this.btnOk.UseVisualStyleBackColor = true;
			//
			// SimpleNavigationView.
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(tableLayoutPanel1);
			this.Name = "SimpleNavigationView";
			this.Size = new System.Drawing.Size(337, 250);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	} // class SimpleNavigationView : NavigationView
} // namespace Commons.FormManagement.Navigation
