namespace ZENBELIO.Documents.Etats.Formules
{
    /// <summary>
    /// Représente une procédure pour savoir si une valeur est vide
    /// </summary>
    /// <returns>Renvoi true si la valeur est vide, false si une valeur est présent</returns>
    public delegate bool IsEmptyValueFormula();
}
