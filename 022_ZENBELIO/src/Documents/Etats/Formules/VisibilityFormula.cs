namespace ZENBELIO.Documents.Etats.Formules
{
    /// <summary>
    /// Posibilités de visibilité d'une ligne ou d'une colonne
    /// </summary>
    public enum VisibleState
    {
        /// <summary>
        /// Ligne ou colonne caché
        /// </summary>
        Hidden = 0,

        /// <summary>
        /// Ligne ou colonne visible à l'écran mais cachée dans les aperçus et impressions
        /// </summary>
        ScreenVisible = 1,

        /// <summary>
        /// Ligne ou colonne visible dans les aperçus et impressions mais cachée à l'écran
        /// </summary>
        PrintVisible = 2,

        // Other names the statements use for the same states: shown everywhere, or hidden.
        Visible = PrintVisible,
        VisibleAndActive = PrintVisible,
        PackingVisible = PrintVisible,
        Printer = PrintVisible,
        All = PrintVisible,
        Invisible = Hidden,
        ForceInvisible = Hidden,
        Collapsed = Hidden,
        None = Hidden,
    }

    /// <summary>
    /// Représente une procédure pour définir la visibilité d'une ligne
    /// </summary>
    /// <param name="thisRow">La ligne sur laquelle s'apllique cette procédure</param>
    /// <param name="item">Item servant au calcul de la valeur</param>
    /// <returns>VisibleState</returns>
    public delegate VisibleState VisibilityFormula(Row thisRow, object item);

    /// <summary>
    /// Représente une procédure pour définir la visibilité d'une ligne
    /// </summary>
    /// <param name="thisRow">La ligne sur laquelle s'apllique cette procédure</param>
    /// <param name="item">Item servant au calcul de la valeur</param>
    /// <returns>VisibleState</returns>
    public delegate VisibleState VisibilityFormula<in T>(Row thisRow, T item);
}
