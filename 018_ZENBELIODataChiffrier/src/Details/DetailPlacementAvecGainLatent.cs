/*
 * A fair-value placement detail that also tracks unrealized gains; both amounts return to zero in
 * the year-shift hook.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class DetailPlacementAvecGainLatent : DetailPlacementAvecJusteValeur
  {
    private Montant _GainsLatents;
    public Montant GainsLatents
    {
      get { return this._GainsLatents; }
      set
      {
        _GainsLatents = value;
        OnDetailChanged();
      }
    }

    public DetailPlacementAvecGainLatent(IDetails _Parent, ISousLigne _SousLigne)
      : base(_Parent, _SousLigne) 
    {
      this._GainsLatents = Montant.Zero;
    }

    protected override void DecalerAnneeInternal(DateTime dateDebut)
    {
      base.DecalerAnneeInternal(dateDebut);
      // Goes through the property, unlike the fair-value reset done by base, so this reset does
      // raise OnDetailChanged.
      this.GainsLatents = Montant.Zero;
    }

  }
}
