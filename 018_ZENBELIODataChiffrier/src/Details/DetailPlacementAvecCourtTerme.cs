/*
 * A placement detail with an extra short-term amount that starts at zero, raises OnDetailChanged
 * when set, and is cleared when the year shifts.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class DetailPlacementAvecCourtTerme : DetailPlacement
  {
    private Montant _CourtTerme;
    public Montant CourtTerme
    {
      get { return this._CourtTerme; }
      set 
      {
        this._CourtTerme = value;
        OnDetailChanged();
      }
    }

    public DetailPlacementAvecCourtTerme(IDetails _Parent, ISousLigne _SousLigne)
      : base(_Parent, _SousLigne) 
    {
      this._CourtTerme = Montant.Zero;
    }

    protected override void DecalerAnneeInternal(DateTime dateDebut)
    {
      // Writes the field rather than the property, so this reset raises no change event.
      this._CourtTerme = Montant.Zero;
    }

  }
}
