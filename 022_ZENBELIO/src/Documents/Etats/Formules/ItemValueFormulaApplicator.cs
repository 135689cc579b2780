namespace ZENBELIO.Documents.Etats.Formules
{
    /// <summary>
    /// Cette procédure est remplacée par les différents applicateurs de formules de valeurs d'items.
    /// </summary>
    /// <returns>Un applicateur de formule sur une valeur</returns>
    public delegate AppliedValueFormula ItemValueFormulaApplicator(object item);

    /// <summary>
    /// Cette procédure est remplacée par les différents applicateurs de formules de valeurs d'items.
    /// </summary>
    /// <param name="item">Item servant au calcul de la valeur</param>
    /// <returns>Un applicateur de formule sur une valeur</returns>
    public delegate AppliedValueFormula<TReturn> ItemValueFormulaApplicator<TReturn, in TItem>(TItem item);
}
