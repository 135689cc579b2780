namespace ZENBELIO.Documents.Etats.Formules
{
    /// <summary>
    /// Représente une procédure de création du libellé d'un état
    /// </summary>
    /// <returns>Le libellé de l'état</returns>
    public delegate string TitreFormula();
}
