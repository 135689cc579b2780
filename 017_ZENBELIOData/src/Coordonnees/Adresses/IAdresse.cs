using System;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
    /// <summary>
    /// Représente une adresse.
    /// </summary>
    public interface IAdresse : ICloneable
    {
        /// <summary>
        /// Obtient AdresseType courant.
        /// </summary>
        AdresseType AdresseType { get; }

        /// <summary>
        /// Obtient ou définit l'adresseLigne1.
        /// </summary>
        string AdresseLigne1 { get; set; }

        /// <summary>
        /// Obtient ou définit l'adresseLigne2.
        /// </summary>
        string AdresseLigne2 { get; set; }

        /// <summary>
        /// Obtient ou définit la ville.
        /// </summary>
        string Ville { get; set; }

        /// <summary>
        /// Obtient ou définit la région.
        /// </summary>
        string Region { get; set; }

        /// <summary>
        /// Obtient ou définit le pays.
        /// </summary>
        string Pays { get; set; }

        /// <summary>
        /// Obtient ou définit le code postal.
        /// </summary>
        string CodePostal { get; set; }

        /// <summary>
        /// Survient lorsque AdresseLigne1 est changée.
        /// </summary>
        event EventHandler AdresseLigne1Changed;

        /// <summary>
        /// Survient lorsque AdresseLigne2 est changée.
        /// </summary>
        event EventHandler AdresseLigne2Changed;

        /// <summary>
        /// Survient lorsque Ville est changée.
        /// </summary>
        event EventHandler VilleChanged;

        /// <summary>
        /// Survient lorsque Region est changée.
        /// </summary>
        event EventHandler RegionChanged;

        /// <summary>
        /// Survient lorsque Pays est changée.
        /// </summary>
        event EventHandler PaysChanged;

        /// <summary>
        /// Survient lorsque CodePostal est changée.
        /// </summary>
        event EventHandler CodePostalChanged;
    }
}
