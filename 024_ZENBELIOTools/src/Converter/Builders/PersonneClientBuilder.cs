/*
 * Builds or finds person records from name text. FillName splits one string into first and last
 * name on the person passed in. The two TryGet overloads look up a person in the client manager's
 * provider by last and first name, ignoring case, and create and register one when none matches.
 * They return true only when they created the person.
 */
using System;
using System.Linq;

using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Tools.Converter.Builders
{
    public static class PersonneClientBuilder
    {
        #region Fields

        private static readonly string[] _SPLIT_CHARS = new string[] { ", ", " " };

        #endregion

        #region Methods

        public static void FillName(IPersonne _Personne, string _Name)
        {
            // "Nom,Prénom" without a space after the comma is read as "Nom, Prénom".
            if (!_Name.Contains(", ")) _Name = _Name.Replace(",", ", ");
            // "Nom, Prénom" gives Nom and Prénom, while "Prénom Nom" makes the second word the
            // last name. Words after the second are ignored. A single word sets only the first
            // name and leaves Nom unchanged.
            string[] names = _Name.Split(_SPLIT_CHARS, StringSplitOptions.None);

            if (names.Length == 1)
            {
                _Personne.Prenom = names[0];
            }
            else
            {
                _Personne.Nom = _Name.Contains(", ") ? names[0] : names[1];
                _Personne.Prenom = _Name.Contains(", ") ? names[1] : names[0];
            }
        }

        public static bool TryGet(IEntrepriseClientManager manager, string nom, string prenom, out IPersonne personne)
        {
            // Both parts are trimmed before lookup and storage, so surrounding spaces don't
            // produce a second person.
            nom = nom ?? string.Empty;
            nom = nom.Trim();

            prenom = prenom ?? string.Empty;
            prenom = prenom.Trim();

            personne = manager.PersonneProvider.Values.FirstOrDefault(p => string.Compare(p.Nom, nom, true) == 0 && string.Compare(p.Prenom, prenom, true) == 0);

            bool added = personne == null;

            if (added)
            {
                personne = new Personne();
                manager.PersonneProvider.Add(personne);

                personne.Nom = nom;
                personne.Prenom = prenom;
            }

            return added;
        }

        public static bool TryGet(IEntrepriseClientManager manager, string nomComplet, out IPersonne personne)
        {
            nomComplet = nomComplet ?? string.Empty;
            nomComplet = nomComplet.Trim();

            if (nomComplet.Contains(','))
            {
                // Splitting on comma and space with empty pieces removed keeps the first two
                // words. "Nom, Prénom" gives Nom then Prénom, and a multi-word last name loses its
                // later words.
                string[] names = nomComplet.Split(new string[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);

                return PersonneClientBuilder.TryGet(manager, names.Length >= 1 ? names[0] : string.Empty, names.Length >= 2 ? names[1] : string.Empty, out personne);
            }
            else
            {
                string[] names = nomComplet.Split(' ');

                // Without a comma the first word is the first name and the second is the last
                // name.
                return PersonneClientBuilder.TryGet(manager, names.Length >= 2 ? names[1] : string.Empty, names.Length >= 1 ? names[0] : string.Empty, out personne);
            }
        }

        #endregion
    }
}
