using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Classe proxy permettant de joindre toutes les lignes des sections.
    /// </summary>
    internal class SectionsLignes : ILignes
    {
        /// <summary>
        /// Les sections contenant les lignes à joindre.
        /// </summary>
        private readonly MetaSectionsSections _sections;

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        /// <param name="sections">Les sections contenant les lignes à joindre.</param>
        public SectionsLignes(MetaSectionsSections sections)
        {
            // Nothing is copied: lookups always go through the current content of the sections.
            _sections = sections;
        }

        /// <summary>
        /// Retourner une ligne par son numéro.
        /// </summary>
        /// <param name="numero">Numéro de la ligne à retourner.</param>
        /// <returns>Ligne ayant le numéro spécifié.</returns>
        public ILigne this[string numero]
        {
            get
            {
                // The first section holding the number wins. Unlike Lignes, an unknown number
                // returns null instead of throwing.
                lock (this)
                {
                    // Itérer sur toutes les sections jusqu'à trouver celle contenant la ligne
                    foreach (ISection section in _sections.Where(section => section.Lignes.Contains(numero)))
                    {
                        // Et retourner le premier résultat du dictionnaire (c'est normal, il ne peut y avoir qu'un seul résultat)
                        return section.Lignes[numero];
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Déterminer si on contient la ligne spécifiée.
        /// </summary>
        /// <param name="numero">Ligne à valider</param>
        /// <returns>true si on contient la ligne, false sinon.</returns>
        public bool Contains(string numero)
        {
            // True as soon as any section holds the number. With no sections, the result is false.
            lock (this)
            {
                // Itérer sur toutes les sections jusqu'à trouver celle contenant la ligne
                return _sections.Any(section => section.Lignes.Contains(numero));
            }
        }

        /// <summary>
        /// Tenter de retouner une ligne par son numéro.
        /// </summary>
        /// <param name="numero">Numéro de la ligne à retourner.</param>
        /// <param name="ligne">Ligne ayant le numéro spécifié.</param>
        /// <returns>true si la ligne a été trouvée, false sinon</returns>
        public bool TryGetValue(string numero, out ILigne ligne)
        {
            lock (this)
            {
                foreach (ISection section in _sections)
                {
                    // Each call overwrites ligne, so the value seen after a miss in every section
                    // is the null set below.
                    if (section.Lignes.TryGetValue(numero, out ligne))
                    {
                        return true;
                    }
                }

                // An out parameter must be assigned on every path. Null signals that no section
                // holds the number.
                ligne = null;
                return false;
            }
        }


        /// <summary>
        /// Retourne un énumérateur du dictionnaire.
        /// </summary>
        /// <returns>Un énumérateur du dictionnaire.</returns>
        public IEnumerator<ILigne> GetEnumerator()
        {
            lock (this)
            {
                // Enumerates lines section by section, in section order and then each section's
                // line order.
                return _sections.SelectMany(s => s.Lignes).GetEnumerator();
            }
        }

        /// <summary>
        /// Retourne un énumérateur du dictionnaire.
        /// </summary>
        /// <returns>Un énumérateur du dictionnaire.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (this)
            {
                return GetEnumerator();
            }
        }
    }
}
