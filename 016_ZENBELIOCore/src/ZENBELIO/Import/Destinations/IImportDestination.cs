using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Import.Destinations
{
    /// <summary>
    /// Définit une destination possible pour l'import.
    /// Toutes les destinations vont rechercher des écritures et les utiliser pour la 
    /// contre-passation.
    /// </summary>
    public interface IImportDestination
    {
        /// <summary>
        /// Identifiant de la destination
        /// </summary>
        uint DestinationID { get; }

        /// <summary>
        /// Texte d'identification de la destination
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Importation de l'information d'une destination
        /// </summary>
        /// <param name="_Description">Description pour le nouveau poste</param>
        /// <param name="_Debit">Débit pour le nouveau poste</param>
        /// <param name="_Credit">Crédit pour le nouveau poste</param>
        /// <returns>Le poste équivalent de l'importation.</returns>
        IDetail Import(string _Description, Montant _Debit, Montant _Credit);
    }
}
