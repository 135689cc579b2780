/*
 * Base for presenters that keep a model and a Windows Forms view in step. The constructor
 * subscribes to the view's PropertyChanged, and subclasses copy those view edits into the model. A
 * model change marks the presenter dirty and calls UpdateView. UpdateView moves itself onto the UI
 * thread first, then calls PerformUpdateView only when the view allows updates and something has
 * changed.
 */
using System;
using System.ComponentModel;
using System.Security.Principal;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Core;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;
using ZENBELIO.Data;
using ZENBELIO.Documents.Factories;
using ZENBELIO.Controls.Entreprises.Clients.Print;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Controls.Entreprises.Clients.Mandat;
namespace ZENBELIO.Controls.Entreprises.Clients.Print
{
	public abstract class Presenter
	{
		protected bool IsDirty { get { return this.isDirty; } set { isDirty = value; } }
		/// <summary>
		/// Starts true so the first UpdateView call fills the view.
		/// </summary>
		private bool isDirty = true;

		private readonly IView view;

		protected Presenter(IView view)
		{
			if (view == null) throw new ArgumentNullException("view");
			this.view = view;
			this.view.PropertyChanged += OnViewPropertyChanged;
		}
		protected abstract void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e);

		protected void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.isDirty = true;
			this.UpdateView();
		}
		protected abstract void PerformUpdateView();

		public void UpdateView()
		{
			if(this.view.InvokeRequired)
			{
				this.view.Invoke(new MethodInvoker(this.UpdateView));
				return;
			}
			if(!this.view.AllowUpdate || !this.isDirty)
				return;
			// IsUpdating is set for the length of the refresh, and isDirty is cleared only after
			// PerformUpdateView returns.
			this.view.IsUpdating = true;
			this.PerformUpdateView();
			this.view.IsUpdating = false;
			this.isDirty = false;
		}
	}
}
