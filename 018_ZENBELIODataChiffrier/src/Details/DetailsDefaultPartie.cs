/*
 * A details list of DetailDefaultPartie whose new entries are built with the stored
 * PartiePersonnelle model.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class DetailsDefaultPartie : Details<DetailDefaultPartie>
  {
    private readonly PartiePersonnelle partiePersonnelle;

    public DetailsDefaultPartie(ISousLigne sousLigne, PartiePersonnelle partiePersonnelle) : base(sousLigne)
    {
      this.partiePersonnelle = partiePersonnelle;
    }

    /// <summary>
    /// The base constructor, when asked for one detail, creates it before this body stores the
    /// model.
    /// </summary>
    public DetailsDefaultPartie(ISousLigne sousLigne, bool withOneDetail, PartiePersonnelle partiePersonnelle)
        : base(sousLigne, withOneDetail)
    {
      this.partiePersonnelle = partiePersonnelle;
    }

    public DetailsDefaultPartie(ISousLigne sousLigne, IEnumerable<DetailDefaultPartie> items) : base(sousLigne, items)
    {
    }

    /// <summary>
    /// Each new detail copies the model's Pourcentage. The items-only constructor leaves the model
    /// unset.
    /// </summary>
    protected override IDetail CreateInstance()
    {
      return new DetailDefaultPartie(this, this.SousLigne, partiePersonnelle);
    }
  }
}
