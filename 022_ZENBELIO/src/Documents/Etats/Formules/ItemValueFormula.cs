namespace ZENBELIO.Documents.Etats.Formules
{
    /// <summary>
    /// Cette procédure est remplacée par les différentes fonctions de calculs par défaut de valeurs d'items.
    /// </summary>
    /// <returns>La valeur créée</returns>
    public delegate object ItemValueFormula(object item);

    /// <summary>
    /// Cette procédure est remplacée par les différentes fonctions de calculs de valeurs d'items.
    /// </summary>
    /// <param name="item">Item servant au calcul de la valeur</param>
    /// <returns>La valeur créée</returns>
    public delegate TReturn ItemValueFormula<TReturn, in TItem>(TItem item);
}
