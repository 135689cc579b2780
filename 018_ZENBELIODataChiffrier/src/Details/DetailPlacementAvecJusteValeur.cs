/*
 * A placement detail with a fair-value amount that raises OnDetailChanged when set and is reset to
 * zero, without an event, by the year-shift hook.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class DetailPlacementAvecJusteValeur : DetailPlacement
  {
    private Montant _JusteValeur;
    public Montant JusteValeur
    {
      get { return this._JusteValeur; }
      set 
      {
        this._JusteValeur = value;
        OnDetailChanged();
      }
    }

    public DetailPlacementAvecJusteValeur(IDetails _Parent, ISousLigne _SousLigne)
      : base(_Parent, _SousLigne) 
    {
      this._JusteValeur = Montant.Zero;
    }

    protected override void DecalerAnneeInternal(DateTime dateDebut)
    {
      // Subclasses overriding this hook must call base to keep this reset, as
      // DetailPlacementAvecGainLatent does.
      this._JusteValeur = Montant.Zero;
    }

  }
}
