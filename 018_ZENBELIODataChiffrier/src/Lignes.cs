using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Keeps lines both by number for lookup and in a list for display order. Numbers must be
    /// unique.
    /// </summary>
    public class Lignes : ILignes
    {
        /// <summary>
        /// Dictionnaire des lignes du chiffrier.
        /// </summary>
        private readonly Dictionary<String, ILigne> _noLignes;
        /// <summary>
        /// Liste ordonnée des lignes du chiffrier.
        /// </summary>
        private readonly List<ILigne> _lignes;

        public Lignes()
        {
            this._noLignes = new Dictionary<string, ILigne>();
            this._lignes = new List<ILigne>();
        }

            #region IEnumerable Members

        /// <summary>
        /// Retourne un énumérateur du dictionnaire.
        /// </summary>
        /// <returns>Un énumérateur du dictionnaire.</returns>
        public IEnumerator<ILigne> GetEnumerator()
        {
            return this._lignes.GetEnumerator();
        }

        /// <summary>
        /// Retourne un énumérateur du dictionnaire.
        /// </summary>
        /// <returns>Un énumérateur du dictionnaire.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        public void Add(ILigne ligne)
        {
            // The dictionary is filled first, so a duplicate number throws before the list is
            // touched.
            this._noLignes.Add(ligne.NoLigne, ligne);
            this._lignes.Add(ligne);
        }

        public void Add(ILigne ligne, ILigne afterLigne)
        {
            // A null afterLigne puts the line first.
            if (afterLigne == null)
		    {
                this._lignes.Insert(0,ligne);
                
		    }
            else
            {
                // If afterLigne is not in the list, IndexOf gives -1, so the line is inserted at
                // index 0, the same as the null case.
                this._lignes.Insert(this._lignes.IndexOf(afterLigne) + 1, ligne);
            }

            this._noLignes.Add(ligne.NoLigne, ligne);
        }

        public void AddRange(IEnumerable<ILigne> items)
        {
            foreach (var ligne in items)
            {
                Add(ligne);
            }
        }

        public void Remove(ILigne ligne)
        {
            // The line prepares its own deletion before it leaves both collections.
            ligne.PrepareForDelete();

            this._noLignes.Remove(ligne.NoLigne);
            this._lignes.Remove(ligne);
        }

        public void Clear()
        {
            this._noLignes.Clear();
            this._lignes.Clear();
        }

        public bool Contains(ILigne ligne)
        {
            // Matches by number, so another instance carrying the same NoLigne counts as
            // contained.
            return this.Contains(ligne.NoLigne);
        }

        /// <summary>
        /// Déterminer si le chiffrier contient la ligne ayant le numéro spécifié.
        /// </summary>
        /// <param name="numero">Numéro de ligne à vérifier.</param>
        /// <returns>true si le chiffrier contient la ligne, false sinon.</returns>
        public bool Contains(string numero)
        {
            return this._noLignes.ContainsKey(numero);
        }

        /// <summary>
        /// Tenter de retouner une ligne par son numéro.
        /// </summary>
        /// <param name="numero">Numéro de la ligne à retourner.</param>
        /// <param name="ligne">Ligne ayant le numéro spécifié.</param>
        /// <returns>true si la ligne a été trouvée, false sinon</returns>
        public bool TryGetValue(string numero, out ILigne ligne)
        {
            return this._noLignes.TryGetValue(numero, out ligne);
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
                // An unknown number throws KeyNotFoundException; use TryGetValue when absence is
                // expected.
                return this._noLignes[numero];
            }
        }
    }
}
