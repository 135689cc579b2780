/*
 * Keeps the view in sync with the Mandat of the current enterprise client held by the client
 * manager. The constructor subscribes to the manager's client-change event and binds right away if
 * a client already exists. Initialize stores that client's Mandat and subscribes to property
 * changes on it and on its print options. View edits are copied field by field into the model.
 * PerformUpdateView copies the model back into the view, but only once a client has been bound.
 */
using System;
using System.ComponentModel;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Controls.Entreprises.Clients.Print;

namespace ZENBELIO.Controls.Entreprises.Clients.Mandat
{
	public class MandatPresenter : Presenter
	{
	  private readonly IMandatView mandatView;
	  private readonly IEntrepriseClientManager entrepriseClientManager;
    private ZENBELIO.Data.Entreprises.Clients.Mandats.Mandat mandat;

    /// <summary>
    /// Stays false until Initialize runs, so PerformUpdateView never reads the still-null mandat
    /// field.
    /// </summary>
    private bool isClientLoaded;

	  public MandatPresenter(IMandatView mandatView, IEntrepriseClientManager entrepriseClientManager)
      : base(mandatView)
	  {
      this.mandatView = mandatView;
      this.entrepriseClientManager = entrepriseClientManager;
      // Subscribing before the null check means a client set later is still picked up through the
      // handler.
      this.entrepriseClientManager.EntrepriseClientChanged += this.EntrepriseClientManagerEntrepriseClientChanged;

      if (this.entrepriseClientManager.EntrepriseClient != null)
      {
        this.Initialize();
      }
	  }

    private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
    {
      // A null client is ignored, so the previously bound Mandat stays in place.
      if (this.entrepriseClientManager.EntrepriseClient != null)
      {
        this.Initialize();
        this.IsDirty = true;
        this.UpdateView();
      }
    }

    protected override void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Each case copies one view property into the model property of the same name; for example
      // "TypeRapport" sets mandat.TypeRapport from mandatView.TypeRapport. Any other name is
      // ignored.
      switch (e.PropertyName)
      {
        case "TypeRapport":
          this.mandat.TypeRapport = this.mandatView.TypeRapport;
          break;
        case "AmortissementCumule":
          this.mandat.AmortissementCumule = this.mandatView.AmortissementCumule;
          break;
        case "TypeComptabilite":
          this.mandat.TypeComptabilite = this.mandatView.TypeComptabilite;
          break;
        case "MethodeComptabilite":
          this.mandat.MethodeComptabilite = this.mandatView.MethodeComptabilite;
          break;
        case "TypeDalteRio":
          this.mandat.TypeDalteRio = this.mandatView.TypeDalteRio;
          break;
        case "ComptableUnique":
          this.mandat.ComptableUnique = this.mandatView.ComptableUnique;
          break;
        case "TransformationFabrication":
          this.mandat.TransformationFabrication = this.mandatView.TransformationFabrication;
          break;
        case "CoutMarchandisesVendues":
          this.mandat.CoutMarchandisesVendues = this.mandatView.CoutMarchandisesVendues;
          break;
      }
    }

    protected override void PerformUpdateView()
    {
      // Without this guard, a refresh before any client loads would dereference the null mandat.
      if (!this.isClientLoaded)
      {
        return;
      }

      this.mandatView.AmortissementCumule = this.mandat.AmortissementCumule;
      this.mandatView.TypeRapport = this.mandat.TypeRapport;
      this.mandatView.TypeDalteRio = this.mandat.TypeDalteRio;
      this.mandatView.TypeComptabilite = this.mandat.TypeComptabilite;
      this.mandatView.MethodeComptabilite = this.mandat.MethodeComptabilite;
      this.mandatView.ComptableUnique = this.mandat.ComptableUnique;
      this.mandatView.CoutMarchandisesVendues = this.mandat.CoutMarchandisesVendues;
      this.mandatView.TransformationFabrication = this.mandat.TransformationFabrication;
    }

    private void Initialize()
    {
      this.isClientLoaded = true;
      // Both callers check that EntrepriseClient is non-null before calling, which this line
      // relies on.
      this.mandat = this.entrepriseClientManager.EntrepriseClient.Mandat;

      this.mandat.PropertyChanged += this.OnModelPropertyChanged;
      // Print-option changes go to the same model handler as changes on the Mandat itself.
      this.mandat.MandatOptionsImpression.PropertyChanged += this.OnModelPropertyChanged;
    }
	}
}
