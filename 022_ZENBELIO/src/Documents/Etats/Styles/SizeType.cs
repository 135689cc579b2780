namespace ZENBELIO.Documents.Etats.Styles
{
    /// <summary>
    /// Définit un type de taille
    /// </summary>
    public enum SizeType
    {
        /// <summary>
        /// Taille absolue
        /// </summary>
        Absolute = 0x0,

        /// <summary>
        /// Taille relative à son propre contenant
        /// </summary>
        Relative = 0x1,

        /// <summary>
        /// Taille automatique
        /// </summary>
        Automatic = 0x2,

        /// <summary>
        /// Taille héritée
        /// </summary>
        Inherit = 0x3
    }
}
