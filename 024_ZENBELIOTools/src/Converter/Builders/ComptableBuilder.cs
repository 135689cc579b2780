/*
 * Looks up a firm accountant by last and first name, ignoring case, and creates one when none
 * matches. The full-name overload splits one string into those two parts and delegates to the
 * name-pair overload. Both return true only when they created a new accountant.
 */
using System;
using System.Linq;

using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Tools.Converter.Builders
{
    public static class ComptableBuilder
    {
        #region Methods

        public static bool TryGet(ICommonDataManager manager, string nom, string prenom, out IComptable comptable)
        {
            comptable = manager.Cabinet.Comptables.FirstOrDefault(c =>
                string.Compare(c.Nom, nom, true) == 0 &&
                string.Compare(c.Prenom, prenom, true) == 0);

            bool added = comptable == null;

            if (added)
            {
                comptable = manager.Cabinet.Comptables.CreateComptable();
                // Null parts are stored as empty strings, so a created accountant never holds a
                // null name.
                comptable.Nom = nom ?? string.Empty;
                comptable.Prenom = prenom ?? string.Empty;
            }

            return added;
        }

        public static bool TryGet(ICommonDataManager manager, string nomComplet, out IComptable personne)
        {
            nomComplet = nomComplet ?? string.Empty;
            nomComplet = nomComplet.Trim();

            // With a comma the text is read as "Nom, Prénom". Empty pieces are dropped, so
            // "Nom,Prénom" and "Nom, Prénom" both give Nom then Prénom.
            if (nomComplet.Contains(','))
            {
                string[] names = nomComplet.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

                return ComptableBuilder.TryGet(manager, names.Length >= 1 ? names[0] : string.Empty, names.Length >= 2 ? names[1] : string.Empty, out personne);
            }
            else
            {
                // Without a comma the text is read as "Prénom Nom", so the second word becomes the
                // last name. In "A B C", C is ignored.
                string[] names = nomComplet.Split(' ');

                return ComptableBuilder.TryGet(manager, names.Length >= 2 ? names[1] : string.Empty, names.Length >= 1 ? names[0] : string.Empty, out personne);
            }
        }

        #endregion
    }
}
