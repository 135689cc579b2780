using System.Collections.Generic;
using Commons.Print;
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Print.FeuillesMaitresses
{
  /// <summary>
  /// Overloads without a sheet argument act on the active master sheet.
  /// </summary>
  public interface IFeuilleMaitressePrintFactory
  {
    IPrintTask Build(FeuilleMaitresse feuilleMaitresse);
    IPrintTask Build(IEnumerable<FeuilleMaitresse> feuilles);
    IPrintTask BuildIndex(IEnumerable<FeuilleMaitresse> feuilles, IEntrepriseClient entrepriseClient);

    /// <summary>
    /// Construit la feuille maîtresse de la feuille maîtresse active.
    /// </summary>
    /// <returns></returns>
    IPrintTask Build();

    /// <summary>
    /// Construit la feuille maîtresse de la feuille maîtresse passée en paramètre.
    /// </summary>
    /// <param name="feuilleMaitresse">La feuille maîtresse à imprimer.</param>
    /// <param name="printDetails">
    /// true = Les détails de ses comptes s'ils sont disponibles
    /// false = Seulement les comptes
    /// </param>
    /// <returns></returns>
    IPrintTask Build(FeuilleMaitresse feuilleMaitresse, bool printDetails);

    /// <summary>
    /// Construit la feuille maîtresse de la feuille maîtresse active.
    /// </summary>
    /// <param name="printDetails">
    /// true = Les détails de ses comptes s'ils sont disponibles
    /// false = Seulement les comptes
    /// </param>
    /// <returns></returns>
    IPrintTask Build(bool printDetails);

    /// <summary>
    /// Construit la feuille maîtresse de la feuille maîtresse passée en paramètre.
    /// </summary>
    /// <param name="feuilles">
    /// Les feuilles maîtresses à imprimer.
    /// </param>
    /// <param name="printDetails">
    /// true = Les détails de ses comptes s'ils sont disponibles
    /// false = Seulement les comptes
    /// </param>
    /// <returns></returns>
    IPrintTask Build(IEnumerable<FeuilleMaitresse> feuilles, bool printDetails);
  }
}
