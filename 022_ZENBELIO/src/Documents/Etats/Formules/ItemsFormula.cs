using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats.Formules
{
    /// <summary>
    /// Cette procédure est remplacée par les différentes fonctions de création d'items.
    /// </summary>
    /// <returns>La liste créée</returns>
    public delegate IEnumerable<object> ItemsFormula();

    /// <summary>
    /// Cette procédure est remplacée par les différentes fonctions de création d'items.
    /// </summary>
    /// <returns>La liste créée</returns>
    public delegate IEnumerable<TItem> ItemsFormula<TItem>();
}
