/*
 * A default detail that carries a personal-use percentage, seeded from a PartiePersonnelle model
 * and restored from it on request, and that reports its net credit as the IPartieValueProvider
 * value.
 */
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class DetailDefaultPartie : DetailDefault, IPartieValueProvider
  {
    public Pourcentage PartiePersonnelle
    {
      get { return this.partiePersonnelle; }
      set
      {
        this.partiePersonnelle = value;
        OnDetailChanged();
      }
    }

    private readonly PartiePersonnelle partiePersonnelleModel;
    private Pourcentage partiePersonnelle;

    public DetailDefaultPartie(IDetails parent, ISousLigne sousLigne, PartiePersonnelle partiePersonnelleModel)
      : base(parent, sousLigne)
    {
      this.partiePersonnelleModel = partiePersonnelleModel;
      this.partiePersonnelle = partiePersonnelleModel.Pourcentage;
    }

    public void DeletePartiePersonnelle()
    {
      // Restores the model's percentage by writing the field, so unlike the setter it raises no
      // OnDetailChanged.
      partiePersonnelle = partiePersonnelleModel.Pourcentage;
    }

    #region IPartieValueProvider Membres

    public Montant Value
    {
      // Credit minus Debit, so a detail with more debit than credit yields a negative value.
      get { return Credit - Debit; }
    }

    #endregion
  }
}
