namespace ZENBELIO.Documents.Etats.Formules
{
    /// <summary>
    /// Cette procédure est remplacée par les différents applicateurs de formules de valeurs d'items.
    /// </summary>
    /// <returns>Un applicateur de formule sur une liste de valeurs</returns>
    public delegate AppliedValueListFormula ItemValueListFormulaApplicator(object item);

    /// <summary>
    /// Cette procédure est remplacée par les différents applicateurs de formules de valeurs d'items.
    /// </summary>
    /// <param name="item">Item servant au calcul de la valeur</param>
    /// <returns>Un applicateur de formule sur une liste de valeurs</returns>
    public delegate AppliedValueListFormula<TReturn> ItemValueListFormulaApplicator<TReturn, in TItem>(TItem item);
}
