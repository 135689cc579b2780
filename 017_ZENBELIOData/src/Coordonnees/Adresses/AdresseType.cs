using System;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
    /// <summary>
    /// Type d'adresse.
    /// </summary>
    public enum AdresseType
    {
        /// <summary>
        /// Adresse pour les autres pays.
        /// </summary>
        Autre,

        /// <summary>
        /// Adresse pour le Canada.
        /// </summary>
        CA,

        /// <summary>
        /// Adresse pour les États-Unis.
        /// </summary>
        US,
    }
}
