/*
 * Computes a sub-line's current balance as the net result of the chiffrier, by summing the current
 * amounts of every line in the sections numbered from 400000 onward, minus one excluded section
 * and two excluded lines. The debit and credit sums are cached separately. A ChiffrierChanged
 * subscription made in the constructor clears both caches, and Dispose or the finalizer removes
 * that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Représente l'objet sous-ligne résultat net de l'exercice.
    /// </summary>
    [Serializable]
    public class SousLigneBeneficeNet : SousLigneBase, IDisposable
    {
        /// <summary>
        /// Sections whose number sorts at or after this string are kept, so 500000 is included and
        /// 300000 is not.
        /// </summary>
        private const string StartSection = "400000";

        private readonly string[] _ignoreSections = { "840000" };
        private readonly string[] _ignoreLignes = { "581300", "775500" };

        private readonly IChiffrier _chiffrier;

        #region Constructeurs

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="typeComptabilite"></param>
        /// <param name="ligneChiffrier"></param>
        /// <param name="model"></param>
        /// <param name="chiffrier"></param>
        /// <param name="entiteJuridiqueProvider"></param>
        public SousLigneBeneficeNet
        (
          ITypeComptabiliteProvider typeComptabilite,
          ILigne ligneChiffrier,
          SousLigneModel model,
          IChiffrier chiffrier,
          IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider)
        {
             _chiffrier = chiffrier ?? throw new ArgumentNullException(nameof(chiffrier));

            _resultCreditUpdated = false;
            _resultDebitUpdated = false;
            // Any change in the chiffrier marks both cached sums stale, so the next read re-sums
            // the rows.
            chiffrier.ChiffrierChanged += ChiffrierChiffrierChanged;
        }

        ~SousLigneBeneficeNet()
        {
            Dispose();
        }
        #endregion

        #region Evénements

        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            _resultCreditUpdated = false;
            _resultDebitUpdated = false;
        }
        #endregion

        #region Formules
        /// <summary>
        /// Retourne le méthode solde courant crédit
        /// </summary>
        /// <returns></returns>
        protected override Montant FormulaCourantCredit() => ResultCredit;

        /// <summary>
        /// Retourne le méthode solde courant débit
        /// </summary>
        /// <returns></returns>
        protected override Montant FormulaCourantDebit() => ResultDebit;
        #endregion Formules

        #region Methodes

        private IEnumerable<ILigne> GetRows()
        {
            // Sections are filtered by number first. Lines inside the kept sections are then
            // filtered by NoLigne against the excluded line numbers.
            return _chiffrier.Sections.Where((s => StartSection.CompareTo(s.NoSection) <= 0 && !_ignoreSections.Any(i => i.Equals(s.NoSection))))
                    .SelectMany((s => s.Where(l => !_ignoreLignes.Any(i => i.Equals(l.NoLigne)))));
        }
        #endregion Methodes

        #region Propriétés

        private Montant _resultCredit;
        private bool _resultCreditUpdated;

        private Montant ResultCredit
        {
            get
            {
                if (!_resultCreditUpdated)
                {
                    // Example: kept lines with CourantCredit 300 and 50 give 350. If ResultDebit
                    // is 100, the base class then yields CourantCredit 250 and CourantDebit 0.
                    _resultCredit = GetRows().Aggregate(Montant.Zero, (m, l) => m + l.CourantCredit);
                    _resultCreditUpdated = true;
                }

                return _resultCredit;
            }
        }
        private Montant _resultDebit;
        private bool _resultDebitUpdated;
        private Montant ResultDebit
        {
            get
            {
                if (!_resultDebitUpdated)
                {
                    _resultDebit = GetRows().Aggregate(Montant.Zero, (m, l) => m + l.CourantDebit);
                    _resultDebitUpdated = true;
                }

                return _resultDebit;
            }
        }

        #endregion Propriétés

        #region IDisposable Membres

        public void Dispose()
        {
            // The finalizer still runs when the constructor threw before _chiffrier was assigned.
            // In that case the field is null, and this check keeps Dispose from dereferencing it.
            if (_chiffrier != null)
                _chiffrier.ChiffrierChanged -= this.ChiffrierChiffrierChanged;
        }

        #endregion
    }
}
