using System;
using System.Linq;
using Commons;

namespace ZENBELIO.Controls.Entreprises.Clients.Mandats
{
	public partial class TypeRapportControl : System.Windows.Forms.UserControl, ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats.ITypeRapportControl, ZENBELIO.Data.Controllers.IControl
	{
		private ZENBELIO.Data.Entreprises.Clients.Mandats.TypeRapport _TypeRapport;
		private ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats.TypeRapportProvider _TypeRapportProvider;
		
        /// <summary>
        /// Récupère ou définit l'[Type de rapport] actuellement sélectionné(e) dans le contrôle.
        /// </summary>
		public ZENBELIO.Data.Entreprises.Clients.Mandats.TypeRapport TypeRapport
		{
			get { return this._TypeRapport; }
			set { this.SetTypeRapport(value); }
		}
		public event System.EventHandler TypeRapportChanged;
        
        /// <summary>
        /// Récupère ou définit le contrôle [Type de rapport] provider utilisé pour le rendu et que ce controle pour [Type de rapport].
        /// </summary>
		public ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats.TypeRapportProvider TypeRapportProvider
		{
			get { return this._TypeRapportProvider; }
			set { this.SetTypeRapportProvider(value); }
		}

		/// <summary>
		/// Initializes a new instance of the TypeRapportControl class.
		/// </summary>
		public TypeRapportControl()
		{
			this.InitializeComponent();

			this._Control.SelectedIndexChanged += this._Control_SelectedIndexChanged;
		}
		
		private void SetTypeRapport(ZENBELIO.Data.Entreprises.Clients.Mandats.TypeRapport _TypeRapport)
		{
			// Calls from another thread are run synchronously on the UI thread, then return, so
			// the field, the list and the event are only touched there.
			if (this.InvokeRequired)
			{
				this.Invoke(new System.Windows.Forms.MethodInvoker(() => { this.SetTypeRapport(_TypeRapport); }));
				return;
			}

			this._TypeRapport = _TypeRapport;
			
			// This assigns the bare value, not the wrapper; NamedTypeRapport.Equals counts a
			// wrapper and a bare value with the same Value as equal.
			this._Control.SelectedItem = _TypeRapport;
			
			// This is raised on every call, even when the value is unchanged.
			this.TypeRapportChanged.Raise(this);
		}
		
		private void SetTypeRapportProvider(ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats.TypeRapportProvider _TypeRapportProvider)
		{
			// Unsubscribe from the old provider first so its name changes stop rebuilding this
			// list.
			if (this._TypeRapportProvider != null)
			{
				this._TypeRapportProvider.ProviderNamesChanged -= this._TypeRapportProvider_ProviderNamesChanged;
			}
			
			this._TypeRapportProvider = _TypeRapportProvider;
			
			if (this._TypeRapportProvider != null)
			{
				this._TypeRapportProvider.ProviderNamesChanged += this._TypeRapportProvider_ProviderNamesChanged;
			}
			// The list is rebuilt even when the new provider is null, which leaves it empty.
			this.RefreshDropDown();
		}
		
		private void RefreshDropDown()
		{
			this._Control.Items.Clear();
			
			if (this._TypeRapportProvider != null)
			{
				// Each value is wrapped with its provider name. Cast<object> boxes the structs for
				// AddRange.
				this._Control.Items.AddRange(this._TypeRapportProvider.Values.Select(type => new NamedTypeRapport() { Value = type, Name = this._TypeRapportProvider.GetName(type) }).Cast<object>().ToArray());
			}
		}
		
		private void _TypeRapportProvider_ProviderNamesChanged(object sender, ZENBELIO.Data.EnumDisplayNameEventArgs<ZENBELIO.Data.Entreprises.Clients.Mandats.TypeRapport> e)
		{
			this.RefreshDropDown();
		}
		
		private void _Control_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Every item is a NamedTypeRapport, because RefreshDropDown only adds those.
			this.SetTypeRapport(((NamedTypeRapport)this._Control.SelectedItem).Value);
		}

		bool ZENBELIO.Data.Controllers.IControl.Enabled
		{
			get { return this.Enabled; }
			set { this.Enabled = value; }
		}

		object ZENBELIO.Data.Controllers.IControl.Invoke(Delegate method)
		{
			return this.Invoke(method);
		}
		
		private struct NamedTypeRapport
		{
			public ZENBELIO.Data.Entreprises.Clients.Mandats.TypeRapport Value { get; set; }
			public string Name { get; set; }
			
			/// <summary>
			/// The drop-down shows this text for the item.
			/// </summary>
			public override string ToString() { return this.Name; }

			/// <summary>
			/// The hash comes from Value to match Equals.
			/// </summary>
			public override int GetHashCode() { return this.Value.GetHashCode(); }

			public override bool Equals(object obj)
			{
				if (obj == null)
				{
					return false;
				}

				if (obj is NamedTypeRapport)
				{
					return ((NamedTypeRapport)obj).Value == this.Value;
				}
				else if (obj is ZENBELIO.Data.Entreprises.Clients.Mandats.TypeRapport)
				{
					return (ZENBELIO.Data.Entreprises.Clients.Mandats.TypeRapport)obj == this.Value;
				}

				return false;
			}
		}
	}
}
