using System;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Coordonnees
{
    /// <summary>
    /// Représente une source de coordonnées. (Adresse et téléphones)
    /// </summary>
    public interface IInformationsContact : ICloneable
    {
        /// <summary>
        /// Obtient ou définit le numéro de téléfax associé.
        /// </summary>
        Telephone Telecopieur { get; set; }

        /// <summary>
        /// Obtient ou définit le numéro de téléphone associé.
        /// </summary>
        Telephone Telephone { get; set; }

		/// <summary>
		/// Obtient ou définit le poste du numéro de téléphone associé.
		/// </summary>
		string TelephonePoste { get; set; }

		/// <summary>
		/// Obtient ou définit le numéro d'un autre téléphone associé.
		/// </summary>
		Telephone AutreTelephone { get; set; }

		/// <summary>
		/// Obtient ou définit le poste de l'autre téléphone associé.
		/// </summary>
		string AutreTelephonePoste { get; set; }

        /// <summary>
        /// Obtient ou définit l'adresse courriel associée.
        /// </summary>
        Email Email { get; set; }

        /// <summary>
        /// Obtient l'adresse associée.
        /// </summary>
        Adresse Adresse { get; }

        /// <summary>
        /// Tie une une méthode à l'événement Telecopieur vers TelecopieurChanged
        /// </summary>
        event EventHandler TelecopieurChanged;

        /// <summary>
        /// Tie une une méthode à l'événement Telephone vers TelephoneChanged
        /// </summary>
        event EventHandler TelephoneChanged;

		/// <summary>
		/// Tie une une méthode à l'événement TelephonPoste vers TelephonPosteChanged
		/// </summary>
		event EventHandler TelephonePosteChanged;

		/// <summary>
		/// Tie une une méthode à l'événement AutreTelephone vers AutreTelephoneChanged
		/// </summary>
		event EventHandler AutreTelephoneChanged;

		/// <summary>
		/// Tie une une méthode à l'événement AutreTelephonPoste vers AutreTelephonPosteChanged
		/// </summary>
		event EventHandler AutreTelephonePosteChanged;

        /// <summary>
        /// Tie une une méthode à l'événement Email vers EmailChanged
        /// </summary>
        event EventHandler EmailChanged;
    }
}
