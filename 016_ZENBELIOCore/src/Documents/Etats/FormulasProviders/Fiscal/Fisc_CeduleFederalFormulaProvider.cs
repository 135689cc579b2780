/*
 * Specializes the cédule formula provider for the federal schedule: it reports
 * EtatTypes.Fisc_Cedule_Federale as its state and lists the federal fiscal assets fetched with
 * location set to false.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal {
  /// <summary>
  /// Cédule amortissement fédéral.
  /// </summary>
  public class Fisc_CeduleFederalFormulaProvider : Fisc_CeduleFormulaProvider {
    protected override Document EtatType => EtatTypes.Fisc_Cedule_Federale;
    protected override IEnumerable<ImmoFiscale> GetImmobilisations() => Fiscal.GetImmosFederales(location: false);
  }
}
