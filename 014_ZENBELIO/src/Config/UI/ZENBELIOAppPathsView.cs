/*
 * A WinForms user control that lists every AppPaths kind except Clients_Synchro and
 * CommonData_Synchro, each with its current folder, and lets the user choose a new folder for the
 * selected row. Selecting a row loads that kind's path into the path control. A change in the path
 * control is written back through SetPath, but only when a row is selected and the folder exists.
 * The list itself is updated only from the ZENBELIOAppPaths PathChanged event, so it also reflects
 * changes made elsewhere. That subscription is taken in the constructor and removed when the
 * control is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Commons;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Core.Config;
using ZENBELIO.Data.Controllers.Common;

namespace ZENBELIO.Config.UI
{
	/// <summary>
	/// Lists each AppPaths kind with its folder and lets the user change the selected kind's
	/// folder. Changes are written straight to ZENBELIOAppPaths.
	/// </summary>
	public class ZENBELIOAppPathsView : UserControl
	{
		#region Fields

		/// <summary>
		/// Shared with the caller and never replaced; every read and write of a path goes through
		/// it.
		/// </summary>
		private ZENBELIOAppPaths _ZENBELIOAppPaths;

        #endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private LabelX _PathDescription;
		private ZENBELIO.Controls.Common.PathControl _PathControl;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ListViewEx _PathList;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;

        public ZENBELIOAppPaths ZENBELIOAppPaths
		{
			get{return _ZENBELIOAppPaths;}
		}

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ZENBELIOAppPathsView"/> class.
		/// </summary>
		/// <param name="_ZENBELIOAppPaths">The application paths.</param>
		public ZENBELIOAppPathsView(ZENBELIOAppPaths _ZENBELIOAppPaths)
        {
			this._ZENBELIOAppPaths = _ZENBELIOAppPaths;
			// Unhooked in the Disposed handler, so ZENBELIOAppPaths stops holding a reference to this
			// control.
			this._ZENBELIOAppPaths.PathChanged += _ZENBELIOAppPaths_PathChanged;

			InitializeComponent();

			Disposed += ZENBELIOAppPathsView_Disposed;

			_PathList.Resize += _PathList_Resize;
			_PathList.SelectedIndexChanged += _PathList_SelectedIndexChanged;

			// Overrides the designer's PathType.File so the control picks folders, not files.
			_PathControl.PathType = PathType.Folder;
			_PathControl.PathChanged += _PathControl_FilePathChanged;
            // Tag keeps the enum value so handlers get the kind back without parsing text. The
            // added subitem becomes SubItems[1], the Emplacement column.
            foreach (var value in Enum.GetValues(typeof(AppPaths)))
            {
                var item= new ListViewItem();
                item.Text = value.ToString();
                item.Tag = value;
                item.SubItems.Add(_ZENBELIOAppPaths.GetPath((AppPaths) value));
                // Filters on the enum name. Kinds not listed here can still exist in
                // ZENBELIOAppPaths.
                if (item.Text != "Clients_Synchro" && item.Text!= "CommonData_Synchro")
                {
                    _PathList.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Finds the path item.
        /// </summary>
        /// <param name="_Path">The path.</param>
        /// <returns>The item associated with the path</returns>
        private ListViewItem FindPathItem(AppPaths _Path)
        {
            // Linear scan matching each row's Tag to the kind. It throws ArgumentException when no
            // row carries it, which is the case for the two kinds the constructor leaves out.
            foreach (ListViewItem item in _PathList.Items)
            {
                if(ObjectUtils.Cast<AppPaths>(item.Tag) == _Path)
                {
                    return item;
                }
            }
            throw new ArgumentException("L'item n'a pas été trouvé", "_Path");
        }

		#endregion

		void ZENBELIOAppPathsView_Disposed(object sender, EventArgs e)
		{
			// Unhooks so ZENBELIOAppPaths no longer calls into a disposed control.
			if (_ZENBELIOAppPaths != null)
			{
				_ZENBELIOAppPaths.PathChanged -= _ZENBELIOAppPaths_PathChanged;
			}
		}

		void _ZENBELIOAppPaths_PathChanged(object sender, ZENBELIOPathChangedEventArgs e)
		{
			FindPathItem(e.AppPath).SubItems[1].Text = e.Path;
		}

		void _PathControl_FilePathChanged(object sender, EventArgs e)
		{
            // Text typed into the path control is ignored until it names an existing folder.
            if (_PathList.SelectedItems.Count > 0 && System.IO.Directory.Exists(_PathControl.Path))
            {
                // This handler does not touch the row; the list changes only through
                // _ZENBELIOAppPaths_PathChanged.
                _ZENBELIOAppPaths.SetPath(ObjectUtils.Cast<AppPaths>(_PathList.SelectedItems[0].Tag), _PathControl.Path);
            }
		}

		void _PathList_SelectedIndexChanged(object sender, EventArgs e)
		{
            if (_PathList.SelectedItems.Count > 0)
            {
                // Reads the stored path from ZENBELIOAppPaths rather than the row text.
                _PathControl.Path = _ZENBELIOAppPaths.GetPath(ObjectUtils.Cast<AppPaths>(_PathList.SelectedItems[0].Tag));
            }
		}

		void _PathList_Resize(object sender, EventArgs e)
		{
			// Resizes columns to fit their content each time the list is resized.
			_PathList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
		}

		#region IDisposable Members

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only on explicit disposal, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._PathDescription = new DevComponents.DotNetBar.LabelX();
            this._PathControl = new ZENBELIO.Controls.Common.PathControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._PathList = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _PathDescription
            // 
            this._PathDescription.BackgroundStyle.Class = "";
            this._PathDescription.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._PathDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PathDescription.Location = new System.Drawing.Point(3, 341);
            this._PathDescription.Name = "_PathDescription";
            this._PathDescription.PaddingLeft = 5;
            this._PathDescription.PaddingTop = 5;
            this._PathDescription.Size = new System.Drawing.Size(561, 83);
            this._PathDescription.TabIndex = 3;
            this._PathDescription.Text = "[Description du chemin]";
            this._PathDescription.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this._PathDescription.WordWrap = true;
            // 
            // _PathControl
            // 
            this._PathControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PathControl.Filters = null;
            this._PathControl.Location = new System.Drawing.Point(3, 430);
            this._PathControl.MaximumSize = new System.Drawing.Size(2000, 20);
            this._PathControl.MinimumSize = new System.Drawing.Size(30, 20);
            this._PathControl.Name = "_PathControl";
            this._PathControl.Path = "";
            this._PathControl.PathType = ZENBELIO.Data.Controllers.Common.PathType.File;
            this._PathControl.SaveFile = false;
            this._PathControl.Size = new System.Drawing.Size(561, 20);
            this._PathControl.TabIndex = 4;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._PathList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._PathDescription, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._PathControl, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 89F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(567, 453);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // _PathList
            // 
            this._PathList.Border.Class = "ListViewBorder";
            this._PathList.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._PathList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this._PathList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PathList.FullRowSelect = true;
            this._PathList.GridLines = true;
            this._PathList.Location = new System.Drawing.Point(3, 3);
            this._PathList.Name = "_PathList";
            this._PathList.Size = new System.Drawing.Size(561, 332);
            this._PathList.TabIndex = 2;
            this._PathList.UseCompatibleStateImageBehavior = false;
            this._PathList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Type de fichier";
            this.columnHeader1.Width = 131;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Emplacement";
            this.columnHeader2.Width = 324;
            // 
            // ZENBELIOAppPathsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ZENBELIOAppPathsView";
            this.Size = new System.Drawing.Size(567, 453);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
