/*
 * Binds the print options of the current client's mandate to a print-options view in both
 * directions. When the client manager holds a client, Initialize takes that client's
 * MandatOptionsImpression and listens to it. Its changes go through the base class to refresh the
 * view, and each view property change is copied back into the same object by property name. When
 * the manager reports a new client, the presenter rebinds and repaints the view at once. The
 * caption of the BNR checkbox is chosen from the client's legal entity type.
 */
using System;
using System.ComponentModel;
using System.Security.Principal;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Core;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Factories;
using DevAge.Drawing;
using ZENBELIO.Data;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
namespace ZENBELIO.Controls.Entreprises.Clients.Print
{
	public class PrintOptionsPresenter: Presenter
	{
		private OptionsImpression optionsImpression;
		private readonly IPrintOptionsView printOptionsView;
		private readonly IEntrepriseClientManager entrepriseClientManager;
		/// <summary>
		/// Stays false until Initialize runs; until then optionsImpression is null and
		/// PerformUpdateView returns without touching the view.
		/// </summary>
		private bool isClientLoaded = false;

		public PrintOptionsPresenter(IPrintOptionsView printOptionsView, IEntrepriseClientManager entrepriseClientManager) : base(printOptionsView)
		{
			this.printOptionsView = printOptionsView;
			this.entrepriseClientManager = entrepriseClientManager;
			// Subscribed before the check below, so a client loaded later is still picked up; the
			// constructor binds at once only when a client is already present.
			this.entrepriseClientManager.EntrepriseClientChanged += this.OnEntrepriseClientChanged; 
			if(this.entrepriseClientManager.EntrepriseClient != null) 
				this.Initialize();
		}

		protected virtual void OnEntrepriseClientChanged(object sender, EventArgs e)
		{
			if(this.entrepriseClientManager.EntrepriseClient != null)
			{
				this.Initialize();
				// Calls PerformUpdateView directly rather than UpdateView, which skips the dirty
				// flag, the AllowUpdate check and the UI-thread marshalling, so the view is
				// refilled for the new client straight away.
				this.PerformUpdateView();
			}
		}

		private void Initialize()
		{
			this.isClientLoaded = true;
			this.optionsImpression = this.entrepriseClientManager.EntrepriseClient.Mandat.MandatOptionsImpression;
			// Any edit to the options object raises OnModelPropertyChanged, which marks the
			// presenter dirty and calls UpdateView.
			this.optionsImpression.PropertyChanged += OnModelPropertyChanged;
		}

		protected override void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Cases match the view property name through nameof, so renaming a view property keeps
			// its case in step. Names not listed are ignored. The method assumes Initialize has
			// already set optionsImpression.
			switch (e.PropertyName)
			{
				case nameof(printOptionsView.ImprimerFlux):
					this.optionsImpression.ImprimerFlux = this.printOptionsView.ImprimerFlux;
					break;
				case nameof(printOptionsView.ImprimerBilan):
					this.optionsImpression.ImprimerBilan = this.printOptionsView.ImprimerBilan;
					break;
				case nameof(printOptionsView.BilanOuverture):
					this.optionsImpression.BilanOuverture = this.printOptionsView.BilanOuverture;
					break;
				case nameof(printOptionsView.MentionPagesDalteRio):
					this.optionsImpression.MentionPagesDalteRio = this.printOptionsView.MentionPagesDalteRio;
					break;
				case nameof(printOptionsView.MentionPageTitre):
					this.optionsImpression.MentionPageTitre = this.printOptionsView.MentionPageTitre;
					break;
				case nameof(printOptionsView.MentionText):
					this.optionsImpression.MentionText = this.printOptionsView.MentionText;
					break;
				case nameof(printOptionsView.MentionNonAudite):
					this.optionsImpression.MentionNonAudite = this.printOptionsView.MentionNonAudite;
					break;
				case nameof(printOptionsView.CeduleFiscaleProvEqualsFed):
					this.optionsImpression.CeduleFiscaleProvEqualsFed = this.printOptionsView.CeduleFiscaleProvEqualsFed;
					break;
				case nameof(printOptionsView.ImprimerAnnexeChiffreAffaire):
					this.optionsImpression.ImprimerAnnexeChiffreAffaire = this.printOptionsView.ImprimerAnnexeChiffreAffaire;
					break;
				case nameof(printOptionsView.ImprimerRD):
					this.optionsImpression.ImprimerRD = this.printOptionsView.ImprimerRD;
					break;
				case nameof(printOptionsView.ImprimerChiffreAffaireDansAnnexeChiffreAffaire):
					this.optionsImpression.ImprimerChiffreAffaireDansAnnexeChiffreAffaire = this.printOptionsView.ImprimerChiffreAffaireDansAnnexeChiffreAffaire;
					break;
				case nameof(printOptionsView.ImprimerBnr):
					this.optionsImpression.ImprimerBnr = this.printOptionsView.ImprimerBnr;
					break;
				case nameof(printOptionsView.ImprimerAgri):
					this.optionsImpression.ImprimerAgri = this.printOptionsView.ImprimerAgri;
					break;				
			}
		}

		protected override void PerformUpdateView()
		{
			// Copies every option from the model to the view, then recomputes BnrCaption because
			// it depends on the client's legal entity rather than on the options.
			if(!this.isClientLoaded) return;
			this.printOptionsView.MentionPagesDalteRio = this.optionsImpression.MentionPagesDalteRio;
			this.printOptionsView.MentionPageTitre = this.optionsImpression.MentionPageTitre;
			this.printOptionsView.ImprimerBilan = this.optionsImpression.ImprimerBilan;
			this.printOptionsView.ImprimerFlux = this.optionsImpression.ImprimerFlux;
			this.printOptionsView.MentionText = this.optionsImpression.MentionText;
			this.printOptionsView.BilanOuverture = this.optionsImpression.BilanOuverture;
			this.printOptionsView.CeduleFiscaleProvEqualsFed = this.optionsImpression.CeduleFiscaleProvEqualsFed;
			this.printOptionsView.ImprimerAnnexeChiffreAffaire = this.optionsImpression.ImprimerAnnexeChiffreAffaire;
			this.printOptionsView.ImprimerRD = this.optionsImpression.ImprimerRD;
			this.printOptionsView.ImprimerChiffreAffaireDansAnnexeChiffreAffaire = this.optionsImpression.ImprimerChiffreAffaireDansAnnexeChiffreAffaire;
			this.printOptionsView.ImprimerAgri = this.optionsImpression.ImprimerAgri;
			this.printOptionsView.ImprimerBnr = this.optionsImpression.ImprimerBnr;
			this.printOptionsView.BnrCaption = GetBnrCaption();
		}

		private String GetBnrCaption()
		{
			// With no client set, the caption is empty.
			if(this.entrepriseClientManager.EntrepriseClient == null)
				return string.Empty;
			// For example, a Societe_Commandite client gets the associates' capital caption. Any
			// entity type not listed falls through to the default BNR caption.
			switch(this.entrepriseClientManager.EntrepriseClient.EntiteJuridique)
			{
				case EntiteJuridique.OSBL:
					return "Imprimer actif net";
				case EntiteJuridique.Particulier_En_Affaires:
					return "Imprimer capital du propriétaire";
				case EntiteJuridique.Societe_Commandite:
				case EntiteJuridique.Societe_Participation:
				case EntiteJuridique.Co_Exploitation:
					return "Imprimer capital des associés";
				case EntiteJuridique.Societe_Nom_Collectif:
					return "Imprimer capital des propriétaires";
				default:
					return "Imprimer BNR";
			}
		}
	}
}
