/*
 * Keeps one PartiePersonnelle per PartieType in a dictionary, seeded at construction with ten
 * types whose percentage and amount start at zero. The indexer is the only lookup, and a type not
 * yet present gets a fresh entry added on first read, so reading can grow the collection.
 * Enumeration walks the dictionary values, so callers see every entry created so far, whether
 * seeded or added by the indexer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZENBELIO.Data.Fiscal
{
    /// <summary>
    /// Collection des parties personnelles indexées par type.
    /// </summary>
    public sealed class PartiePersonnelles : IEnumerable<PartiePersonnelle>
    {
        /// <summary>
        /// Keyed by type so each PartieType maps to at most one PartiePersonnelle; Dictionary.Add
        /// throws if the same key is added twice.
        /// </summary>
        private readonly Dictionary<PartieType, PartiePersonnelle> types;

        /// <summary>
        /// Constructeur.
        /// </summary>
        public PartiePersonnelles()
        {
            this.types = new Dictionary<PartieType, PartiePersonnelle>();

            // Défini la grosseur standard de la liste
            this.types.Add(PartieType.AssuranceGenerale, new PartiePersonnelle(PartieType.AssuranceGenerale) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
            // Each initializer sets Pourcentage through its setter, which raises
            // DefaultRateChanged, but no handler can be attached to an object that was just
            // created.
            this.types.Add(PartieType.AssuranceVie, new PartiePersonnelle(PartieType.AssuranceVie) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
            this.types.Add(PartieType.Automobile, new PartiePersonnelle(PartieType.Automobile) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
            this.types.Add(PartieType.Camion, new PartiePersonnelle(PartieType.Camion) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
            this.types.Add(PartieType.Consommation, new PartiePersonnelle(PartieType.Consommation) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
            this.types.Add(PartieType.Electricite, new PartiePersonnelle(PartieType.Electricite) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
            this.types.Add(PartieType.Interets, new PartiePersonnelle(PartieType.Interets) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
            this.types.Add(PartieType.Taxes, new PartiePersonnelle(PartieType.Taxes) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
            this.types.Add(PartieType.Telephone, new PartiePersonnelle(PartieType.Telephone) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
            this.types.Add(PartieType.VehiculeMoteurLocation, new PartiePersonnelle(PartieType.VehiculeMoteurLocation) { Pourcentage = Types.Pourcentage.Zero, Montant = Types.Montant.Zero });
        }
        /// <summary>
        /// Accesseur par indexeur.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public PartiePersonnelle this[PartieType type]
        {
            get
            {
                PartiePersonnelle? partie;

                // On a miss the entry is built from its type alone, so Pourcentage and Montant
                // keep their field defaults instead of being set as in the constructor; a type
                // outside the ten seeded ones is created here once and the same instance is
                // returned on every later read.
                if (!this.types.TryGetValue(type, out partie))
                    this.types.Add(type, partie = new PartiePersonnelle(type));

                return partie;
            }
        }

        /// <summary>
        /// Parcourt les types de la liste sans les modifier.
        /// </summary>
        public void Clear()
        {
            foreach(PartieType pType in this.types.Keys)
            {
            }
        }

        #region IEnumerable<PartiePersonnelle> Members
        /// <summary>
        /// Interface IEnumerable implémentation.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<PartiePersonnelle> GetEnumerator()
        {
            // Order follows the dictionary, not PartieType; reading an unknown type through the
            // indexer during this enumeration changes the dictionary and invalidates the
            // enumerator.
            return this.types.Values.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        /// <summary>
        /// IEnumerable implementation
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Delegates to the generic enumerator so both paths yield the same sequence.
            return this.GetEnumerator();
        }
        #endregion

    }
}
