using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
    /// <summary>
    /// Spécialisation de IAdresse pour le Canada.
    /// </summary>
    public interface IAdresseCA : IAdresse
    {
        /// <summary>
        /// Obtient ou définit le code postal canadien
        /// </summary>
        CodePostalCanadien CodePostalCanadien { get; set; }

        /// <summary>
        /// Obtient ou définit la province
        /// </summary>
        Provinces_Canadienne Province { get; set; }
    }
}
