/*
 * Shows the values of an EntiteJuridiqueProvider in a drop-down list and keeps the chosen value in
 * a field. Each list item is a NamedEntiteJuridique that pairs a value with its provider name. The
 * list is rebuilt whenever a provider is assigned or that provider reports a name change. A user
 * pick and the property setter both go through SetEntiteJuridique, which stores the value, syncs
 * the list and raises EntiteJuridiqueChanged.
 */
using System;
using System.Linq;
using Commons;

namespace ZENBELIO.Controls.Entreprises.Clients
{
	public partial class EntiteJuridiqueControl : System.Windows.Forms.UserControl, ZENBELIO.Data.Controllers.Entreprises.Clients.IEntiteJuridiqueControl, ZENBELIO.Data.Controllers.IControl
	{
		/// <summary>
		/// Holds the last value passed to SetEntiteJuridique; the getter returns this field rather
		/// than reading the list.
		/// </summary>
		private ZENBELIO.Data.Entreprises.Clients.EntiteJuridique _EntiteJuridique;
		private ZENBELIO.Data.Controllers.Entreprises.Clients.EntiteJuridiqueProvider _EntiteJuridiqueProvider;
		
        /// <summary>
        /// Récupère ou définit l'[Entite juridique] actuellement sélectionné(e) dans le contrôle.
        /// </summary>
		public ZENBELIO.Data.Entreprises.Clients.EntiteJuridique EntiteJuridique
		{
			get { return this._EntiteJuridique; }
			set { this.SetEntiteJuridique(value); }
		}
		public event System.EventHandler EntiteJuridiqueChanged;
        
        /// <summary>
        /// Récupère ou définit le contrôle [Entite juridique] provider utilisé pour le rendu et que ce controle pour [Entite juridique].
        /// </summary>
		public ZENBELIO.Data.Controllers.Entreprises.Clients.EntiteJuridiqueProvider EntiteJuridiqueProvider
		{
			get { return this._EntiteJuridiqueProvider; }
			set { this.SetEntiteJuridiqueProvider(value); }
		}

		/// <summary>
		/// Initializes a new instance of the EntiteJuridiqueControl class.
		/// </summary>
		public EntiteJuridiqueControl()
		{
			this.InitializeComponent();

			this._Control.SelectedIndexChanged += this._Control_SelectedIndexChanged;
		}
		
		private void SetEntiteJuridique(ZENBELIO.Data.Entreprises.Clients.EntiteJuridique _EntiteJuridique)
		{
			if (this.InvokeRequired)
			{
				// Repeats the call synchronously on the control's own thread; the return keeps the
				// rest from also running on the calling thread.
				this.Invoke(new System.Windows.Forms.MethodInvoker(() => { this.SetEntiteJuridique(_EntiteJuridique); }));
				return;
			}

			this._EntiteJuridique = _EntiteJuridique;
			
			// A bare enum value is assigned here, and it matches a list item through
			// NamedEntiteJuridique.Equals.
			this._Control.SelectedItem = _EntiteJuridique;
			
			this.EntiteJuridiqueChanged.Raise(this);
		}
		
		private void SetEntiteJuridiqueProvider(ZENBELIO.Data.Controllers.Entreprises.Clients.EntiteJuridiqueProvider _EntiteJuridiqueProvider)
		{
			// Detaches from the previous provider first, so its name changes stop rebuilding this
			// list.
			if (this._EntiteJuridiqueProvider != null)
			{
				this._EntiteJuridiqueProvider.ProviderNamesChanged -= this._EntiteJuridiqueProvider_ProviderNamesChanged;
			}
			
			this._EntiteJuridiqueProvider = _EntiteJuridiqueProvider;
			
			if (this._EntiteJuridiqueProvider != null)
			{
				this._EntiteJuridiqueProvider.ProviderNamesChanged += this._EntiteJuridiqueProvider_ProviderNamesChanged;
			}
			// With a null provider, the list is left empty.
			this.RefreshDropDown();
		}
		
		private void RefreshDropDown()
		{
			// Clears the list and refills it in full, with one item per provider value in the
			// order Values yields them.
			this._Control.Items.Clear();
			
			if (this._EntiteJuridiqueProvider != null)
			{
				this._Control.Items.AddRange(this._EntiteJuridiqueProvider.Values.Select(entite => new NamedEntiteJuridique() { Value = entite, Name = this._EntiteJuridiqueProvider.GetName(entite) }).Cast<object>().ToArray());
			}
		}
		
		private void _EntiteJuridiqueProvider_ProviderNamesChanged(object sender, ZENBELIO.Data.EnumDisplayNameEventArgs<ZENBELIO.Data.Entreprises.Clients.EntiteJuridique> e)
		{
			this.RefreshDropDown();
		}
		
		private void _Control_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Unwraps the picked item, so the stored value and the event carry the enum rather
			// than the wrapper.
			this.SetEntiteJuridique(((NamedEntiteJuridique)this._Control.SelectedItem).Value);
		}

		/// <summary>
		/// These explicit IControl members forward to the UserControl's own Enabled and Invoke.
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
		/// ToString supplies the text that is shown, while Equals and GetHashCode use only Value.
		/// Two items with the same value but different names are therefore equal.
		/// </summary>
		private struct NamedEntiteJuridique
		{
			public ZENBELIO.Data.Entreprises.Clients.EntiteJuridique Value { get; set; }
			public string Name { get; set; }
			
			public override string ToString() { return this.Name; }

			public override int GetHashCode() { return this.Value.GetHashCode(); }

			public override bool Equals(object obj)
			{
				if (obj == null)
				{
					return false;
				}

				if (obj is NamedEntiteJuridique)
				{
					return ((NamedEntiteJuridique)obj).Value == this.Value;
				}
				else if (obj is ZENBELIO.Data.Entreprises.Clients.EntiteJuridique)
				{
					return (ZENBELIO.Data.Entreprises.Clients.EntiteJuridique)obj == this.Value;
				}

				return false;
			}
		}
	}
}
