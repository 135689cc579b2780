/*
 * Lets the user tick which print tasks to run. Setting Provider fills the list with the provider's
 * tasks, pre-checked from its selection. Clicking Imprimer stores each item's check state back
 * into the provider, and SelectedTasks returns the tasks that are checked at the moment it is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace ZENBELIO.Controls.Print
{
    public partial class PrintBatchDialog : Form
    {
        ZENBELIO.Core.Providers.IPrintTasksProvider _Provider;
        public ZENBELIO.Core.Providers.IPrintTasksProvider Provider
        {
            get { return _Provider; }
            set
            {
                _Provider = value;
                // Any checks made before a new provider is set are lost.
                BuildList();
            }
        }
        public IEnumerable<Commons.Print.IPrintTask> SelectedTasks
        {
            get { return GetSelectedItems(); }
        }
        public PrintBatchDialog()
        {
            InitializeComponent();
        }
        void BuildList()
        {
            _List.Items.Clear();
            if (_Provider == null)
            {
                return;
            }
            foreach (Commons.Print.IPrintTask task in _Provider.Tasks)
            {
                _List.Items.Add(task, _Provider.IsSelected(task));
            }
        }
        IEnumerable<Commons.Print.IPrintTask> GetSelectedItems()
        {
            var LReturn = new List<Commons.Print.IPrintTask>();
            foreach (Commons.Print.IPrintTask task in _List.Items.Cast<Commons.Print.IPrintTask>())
            {
                // IndexOf returns the first equal item, so a task listed twice reports the first
                // copy's check for both copies.
                if (_List.GetItemChecked(_List.Items.IndexOf(task)))
                    LReturn.Add(task);
            }
            return LReturn;
        }
        private void _Imprimer_Click(object sender, EventArgs e)
        {
            foreach (Commons.Print.IPrintTask task in _List.Items.Cast<Commons.Print.IPrintTask>())
            {
                // With no provider the list is empty and this loop never runs.
                _Provider.SetSelected(task, _List.GetItemChecked(_List.Items.IndexOf(task)));
            }
        }
    }
}
