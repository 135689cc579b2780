/*
 * Federal cédule provider for the location variant: it reports
 * EtatTypes.Fisc_Cedule_Federale_Location as its state and lists only the federal fiscal assets
 * fetched with location set to true.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Documents;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal {
  /// <summary>
  /// Cédule amortissement fédéral location.
  /// </summary>
  public class Fisc_CeduleFederalLocationFormulaProvider : Fisc_CeduleFormulaProvider {
    protected override Document EtatType => EtatTypes.Fisc_Cedule_Federale_Location;
    protected override IEnumerable<ImmoFiscale> GetImmobilisations() => Fiscal.GetImmosFederales(location: true);
  }
}
