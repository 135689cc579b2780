using System;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Tools.Converter.Converters
{
    /// <summary>
    /// Reads the old platform's shareholder function text (e.g. "Président, Secrétaire",
    /// "Vice-présidente") into the director function flags.
    /// </summary>
    public static class ActionnaireFonctionConverter
    {
        private static readonly char[] Separateurs = new[] { ',', ';', '/', '&' };

        public static AdministrateurFonctions ToActionnaireFonctions(string fonction)
        {
            AdministrateurFonctions fonctions = AdministrateurFonctions.Aucune;

            if (string.IsNullOrEmpty(fonction))
                return fonctions;

            foreach (string partie in fonction.Replace(" et ", ",").Split(Separateurs, StringSplitOptions.RemoveEmptyEntries))
            {
                string texte = partie.Trim().ToLowerInvariant();

                if (texte.Length == 0)
                    continue;

                if (texte.StartsWith("vice"))
                    fonctions |= AdministrateurFonctions.VicePresident;
                else if (texte.StartsWith("prés") || texte.StartsWith("pres"))
                    fonctions |= AdministrateurFonctions.President;
                else if (texte.StartsWith("secr"))
                    fonctions |= AdministrateurFonctions.Secretaire;
                else if (texte.StartsWith("trés") || texte.StartsWith("tres"))
                    fonctions |= AdministrateurFonctions.Tresorier;
                else if (texte.StartsWith("admin"))
                    fonctions |= AdministrateurFonctions.Administrateur;
                else
                    fonctions |= AdministrateurFonctions.Autre;
            }

            return fonctions;
        }
    }
}
