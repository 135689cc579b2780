/*
 * Lists the values of a NatureActivitesProvider in a drop-down and keeps the selected value in a
 * field. Each value is wrapped in a NamedNatureActivites that carries the provider's name for it.
 * The list is rebuilt when a provider is set and whenever that provider raises
 * ProviderNamesChanged. Both the NatureActivites setter and a user selection go through
 * SetNatureActivites, which stores the value, updates the list selection and raises
 * NatureActivitesChanged.
 */
using System;
using System.Linq;
using Commons;

namespace ZENBELIO.Controls.Entreprises.Clients
{
	public partial class NatureActivitesControl : System.Windows.Forms.UserControl, ZENBELIO.Data.Controllers.Entreprises.Clients.INatureActivitesControl, ZENBELIO.Data.Controllers.IControl
	{
		/// <summary>
		/// Holds the last value given to SetNatureActivites; the property reads this field, not the
		/// combo box.
		/// </summary>
		private ZENBELIO.Data.Entreprises.Clients.NatureActivites _NatureActivites;
		private ZENBELIO.Data.Controllers.Entreprises.Clients.NatureActivitesProvider _NatureActivitesProvider;
		
        /// <summary>
        /// Récupère ou définit la [Nature activites] actuellement sélectionné(e) dans le contrôle.
        /// </summary>
		public ZENBELIO.Data.Entreprises.Clients.NatureActivites NatureActivites
		{
			get { return this._NatureActivites; }
			set { this.SetNatureActivites(value); }
		}
		public event System.EventHandler NatureActivitesChanged;
        
        /// <summary>
        /// Récupère ou définit le contrôle [Nature activites] provider utilisé pour le rendu et que ce controle pour [Nature activites].
        /// </summary>
		public ZENBELIO.Data.Controllers.Entreprises.Clients.NatureActivitesProvider NatureActivitesProvider
		{
			get { return this._NatureActivitesProvider; }
			set { this.SetNatureActivitesProvider(value); }
		}

		/// <summary>
		/// Initializes a new instance of the NatureActivitesControl class.
		/// </summary>
		public NatureActivitesControl()
		{
			this.InitializeComponent();

			this._Control.SelectedIndexChanged += this._Control_SelectedIndexChanged;
		}
		
		private void SetNatureActivites(ZENBELIO.Data.Entreprises.Clients.NatureActivites _NatureActivites)
		{
			if (this.InvokeRequired)
			{
				// Marshals to the control's thread with a blocking Invoke; the return prevents a
				// second run on the caller's thread.
				this.Invoke(new System.Windows.Forms.MethodInvoker(() => { this.SetNatureActivites(_NatureActivites); }));
				return;
			}

			this._NatureActivites = _NatureActivites;
			
			// SelectedItem receives the raw enum value, which equals its wrapping item through
			// NamedNatureActivites.Equals.
			this._Control.SelectedItem = _NatureActivites;
			
			this.NatureActivitesChanged.Raise(this);
		}
		
		private void SetNatureActivitesProvider(ZENBELIO.Data.Controllers.Entreprises.Clients.NatureActivitesProvider _NatureActivitesProvider)
		{
			// Unsubscribes from the old provider before replacing it, so it no longer triggers
			// refreshes here.
			if (this._NatureActivitesProvider != null)
			{
				this._NatureActivitesProvider.ProviderNamesChanged -= this._NatureActivitesProvider_ProviderNamesChanged;
			}
			
			this._NatureActivitesProvider = _NatureActivitesProvider;
			
			if (this._NatureActivitesProvider != null)
			{
				this._NatureActivitesProvider.ProviderNamesChanged += this._NatureActivitesProvider_ProviderNamesChanged;
			}
			// Rebuilds at once; when the provider is null, the list stays empty.
			this.RefreshDropDown();
		}
		
		private void RefreshDropDown()
		{
			// Every refresh empties the list and adds one wrapper per value in Values, named
			// through GetName.
			this._Control.Items.Clear();
			
			if (this._NatureActivitesProvider != null)
			{
				this._Control.Items.AddRange(this._NatureActivitesProvider.Values.Select(nature => new NamedNatureActivites() { Value = nature, Name = this._NatureActivitesProvider.GetName(nature) }).Cast<object>().ToArray());
			}
		}
		
		private void _NatureActivitesProvider_ProviderNamesChanged(object sender, ZENBELIO.Data.EnumDisplayNameEventArgs<ZENBELIO.Data.Entreprises.Clients.NatureActivites> e)
		{
			this.RefreshDropDown();
		}
		
		private void _Control_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Passes the unwrapped enum on, so listeners and the field never see the wrapper
			// struct.
			this.SetNatureActivites(((NamedNatureActivites)this._Control.SelectedItem).Value);
		}

		/// <summary>
		/// These explicit IControl members simply forward to UserControl.Enabled and
		/// Control.Invoke.
		/// </summary>
		bool ZENBELIO.Data.Controllers.IControl.Enabled
		{
			get { return this.Enabled; }
			set { this.Enabled = value; }
		}

		object ZENBELIO.Data.Controllers.IControl.Invoke(Delegate method)
		{
			return this.Invoke(method);
		}
		
		/// <summary>
		/// ToString gives the displayed name, while hashing and equality depend on Value alone.
		/// Renaming a value therefore does not change which item it matches.
		/// </summary>
		private struct NamedNatureActivites
		{
			public ZENBELIO.Data.Entreprises.Clients.NatureActivites Value { get; set; }
			public string Name { get; set; }
			
			public override string ToString() { return this.Name; }

			public override int GetHashCode() { return this.Value.GetHashCode(); }

			public override bool Equals(object obj)
			{
				if (obj == null)
				{
					return false;
				}

				if (obj is NamedNatureActivites)
				{
					return ((NamedNatureActivites)obj).Value == this.Value;
				}
				else if (obj is ZENBELIO.Data.Entreprises.Clients.NatureActivites)
				{
					return (ZENBELIO.Data.Entreprises.Clients.NatureActivites)obj == this.Value;
				}

				return false;
			}
		}
	}
}
