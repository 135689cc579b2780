/*
 * Lists the files linked to one ISousLigne and lets the user open, add and remove them through
 * ILinkedFilesManager. Setting SousLigne, through the property or through Initialize with a
 * LinkedFilesWrapper, enables the add button and rebuilds the list from the manager. Each add,
 * removal or cleanup of a missing file goes to the manager first and then reloads the whole list,
 * so the view keeps no file state of its own beyond the icon cache. OK only signals that the
 * manipulation is complete.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Commons.FormManagement.ObjectManipulation;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.LinkedFiles;
using ZENBELIO.Editors;

namespace ZENBELIO.UI.LinkedFiles
{
    public class LinkedFilesView : ObjectModifier
    {
        private readonly ILinkedFilesManager linkedFilesManager;
        private IContainer components;
        private Bar bar1;
        private ButtonItem btnAdd;
        private ListViewEx lstFiles;
        private FlowLayoutPanel flowLayoutPanel1;
        private ButtonX btnOk;
        private ButtonItem btnDelete;
        private ButtonItem _LienExterne;
        private ButtonItem _Copy;
        private ISousLigne sousLigne;

        public LinkedFilesView()
        {
            InitializeComponent();
            // Large icons are cached in this list at 32 by 32 pixels, keyed by file extension.
            lstFiles.LargeImageList = new ImageList {ImageSize = new System.Drawing.Size(32, 32)};
        }

        public LinkedFilesView(ILinkedFilesManager linkedFilesManager) : this()
        {
            if (linkedFilesManager == null)
                throw new ArgumentNullException(nameof(linkedFilesManager));
            this.linkedFilesManager = linkedFilesManager;
        }

        public ISousLigne SousLigne
        {
            get => sousLigne;
            set
            {
                sousLigne = value;
                UpdateButtons();
                InitializeFileList();
            }
        }

        /// <summary>
        /// Only the add button depends on SousLigne; delete stays enabled.
        /// </summary>
        private void UpdateButtons() => btnAdd.Enabled = SousLigne != null;

        /// <summary>
        /// Icons are cached per extension: the first file with a given extension supplies the icon
        /// and later files reuse its key. Example: a.pdf and b.pdf extract one icon stored under
        /// ".pdf". A file that is gone throws FileNotFoundException, which is caught, so the file
        /// is still listed without an icon. The full path goes in the second column, where the
        /// activate and delete handlers read it.
        /// </summary>
        private void InitializeFileList()
        {
            lstFiles.Items.Clear();
            if (SousLigne == null)
                return;
            foreach (var file in linkedFilesManager.GetFiles(SousLigne))
            {
                var extension = Path.GetExtension(file);
                if (!lstFiles.LargeImageList.Images.ContainsKey(extension))
                {
                    System.Drawing.Icon icon = null;
                    try
                    {
                        icon = System.Drawing.Icon.ExtractAssociatedIcon(file);
                    }
                    catch (FileNotFoundException)
                    {
                    }

                    if (icon != null)
                        lstFiles.LargeImageList.Images.Add(extension, icon);
                }

                lstFiles.Items.Add(new ListViewItem(new[] {Path.GetFileName(file), file}, extension));
            }
        }

        /// <summary>
        /// Expects a LinkedFilesWrapper; any other type fails the cast.
        /// </summary>
        public override void Initialize(object obj) => SousLigne = ((LinkedFilesWrapper) obj).SousLigne;

        private void BtnOkClick(object sender, EventArgs e) => OnManipulationCompleted();

        /// <summary>
        /// The shell opens existing files with their associated program. A missing file is offered
        /// for removal from the manager, and the list is rebuilt after an accepted removal.
        /// </summary>
        private void LstFilesItemActivate(object sender, EventArgs e)
        {
            var reload = false;
            for (var i = 0; i < lstFiles.SelectedItems.Count; i++)
            {
                var filePath = lstFiles.SelectedItems[i].SubItems[1].Text;
                if (!File.Exists(filePath))
                {
                    if (MessageBox.Show(
                            $"Le fichier {filePath} n'existe plus, voulez vous l'enlever de la liste des fichiers liés",
                            "Fichier introuvable", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        linkedFilesManager.RemoveFile(SousLigne, filePath);
                        reload = true;
                    }
                }
                else
                {
                    Process.Start(filePath);
                }

                if (reload)
                    InitializeFileList();
            }
        }

        private void BtnDeleteClick(object sender, EventArgs e) => DeleteSelectedFiles();

        private void LstFilesKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteSelectedFiles();
        }

        /// <summary>
        /// Each selected path is removed through the manager, then the list is rebuilt once from
        /// what the manager still returns.
        /// </summary>
        private void DeleteSelectedFiles()
        {
            for (var i = 0; i < lstFiles.SelectedItems.Count; i++)
            {
                var item = lstFiles.SelectedItems[i];
                linkedFilesManager.RemoveFile(SousLigne, item.SubItems[1].Text);
            }

            InitializeFileList();
        }

        /// <summary>
        /// Clicking the main button links by copy, the same as its Copier submenu item.
        /// </summary>
        private void BtnAddClick(object sender, EventArgs e) => Link(Data.Chiffrier.LinkedFiles.LinkMethod.Copy);

        private void _LienExterne_Click(object sender, EventArgs e)
        {
            Link(Data.Chiffrier.LinkedFiles.LinkMethod.ExternalLink);
        }

        private void _Copy_Click(object sender, EventArgs e)
        {
            Link(Data.Chiffrier.LinkedFiles.LinkMethod.Copy);
        }

        /// <summary>
        /// A cancelled dialog adds nothing; otherwise every chosen file is added with the same link
        /// method and the list is rebuilt.
        /// </summary>
        private void Link(LinkMethod linkMethod)
        {
            using (var ofd = new OpenFileDialog {Multiselect = true})
            {
                if (ofd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                foreach (var filePath in ofd.FileNames)
                    linkedFilesManager.AddFile(SousLigne, filePath, linkMethod);
                InitializeFileList();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            bar1 = new Bar();
            btnAdd = new ButtonItem();
            btnDelete = new ButtonItem();
            lstFiles = new ListViewEx();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnOk = new ButtonX();
            _LienExterne = new ButtonItem();
            _Copy = new ButtonItem();
            ((ISupportInitialize) bar1).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // bar1
            // 
            bar1.Dock = DockStyle.Top;
            bar1.Items.AddRange(new BaseItem[]
            {
                btnAdd,
                btnDelete
            });
            bar1.Location = new System.Drawing.Point(0, 0);
            bar1.Name = "bar1";
            bar1.Size = new System.Drawing.Size(403, 25);
            bar1.Stretch = true;
            bar1.Style = eDotNetBarStyle.Office2003;
            bar1.TabIndex = 0;
            bar1.TabStop = false;
            bar1.Text = "bar1";
            // 
            // btnAdd
            // 
            btnAdd.Name = "btnAdd";
            btnAdd.Text = "Lier des fichiers";
            btnAdd.SubItems.AddRange(new BaseItem[] {_LienExterne, _Copy});
            btnAdd.Text = "Lier un fichier";
            btnAdd.Click += new EventHandler(BtnAddClick);
            // 
            // btnDelete
            // 
            btnDelete.Name = "btnDelete";
            btnDelete.Text = "Retirer les fichiers sélectionné";
            btnDelete.Click += new EventHandler(BtnDeleteClick);
            // 
            // lstFiles
            // 
            lstFiles.Border.Class = "ListViewBorder";
            lstFiles.Dock = DockStyle.Fill;
            lstFiles.Location = new System.Drawing.Point(0, 25);
            lstFiles.Name = "lstFiles";
            lstFiles.Size = new System.Drawing.Size(403, 356);
            lstFiles.TabIndex = 1;
            lstFiles.UseCompatibleStateImageBehavior = false;
            lstFiles.ItemActivate += new EventHandler(LstFilesItemActivate);
            lstFiles.KeyDown += new KeyEventHandler(LstFilesKeyDown);
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(btnOk);
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 381);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(403, 29);
            flowLayoutPanel1.TabIndex = 2;
            // 
            // btnOk
            // 
            btnOk.AccessibleRole = AccessibleRole.PushButton;
            btnOk.ColorTable = eButtonColor.OrangeWithBackground;
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(325, 3);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 0;
            btnOk.Text = "OK";
            btnOk.Click += new EventHandler(BtnOkClick);
            // 
            // _LienExterne
            // 
            _LienExterne.Name = "_LienExterne";
            _LienExterne.Text = "Lien externe...";
            _LienExterne.Click += _LienExterne_Click;
            // 
            // _Copy
            // 
            _Copy.Name = "_Copy";
            _Copy.Text = "Copier...";
            _Copy.Click += _Copy_Click;
            // 
            // LinkedFilesView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lstFiles);
            Controls.Add(flowLayoutPanel1);
            Controls.Add(bar1);
            Name = "LinkedFilesView";
            Size = new System.Drawing.Size(403, 410);
            ((ISupportInitialize) bar1).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
