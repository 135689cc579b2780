/*
 * Computes the opening balance of a shareholders sub-line and splits it into debit and credit for
 * the operation and balance-sheet columns. Result is computed lazily into _result, with
 * _resultUpdated as its valid flag, and the worksheet's ChiffrierChanged event clears that flag so
 * the next read recomputes. Every formula checks the accounting mode first; outside Operation mode
 * the sign of Result picks the column, with opposite sides for operation and balance sheet.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Opening-balance sub-line for shareholders. Its amount comes from the prior-year comparatives
    /// of the worksheet sections in Operation mode, and from the entered details otherwise. The
    /// result is cached until the worksheet reports a change.
    /// </summary>
    public class SousLigneSoldeDebutActionnaires : EditableSousLigne, IDisposable
    {
        private const string Section = "330000,338000,-331000";
        private readonly IChiffrier _chiffrier;
        private bool _resultUpdated;
        private Montant _result;

        private Montant Result
        {
            get
            {
                if (!_resultUpdated)
                {
                    #region Velocity - Algo

                    // The mode is read only when the cache is rebuilt, so the cached value follows
                    // the mode in force at that time until the next ChiffrierChanged.
                    if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
                    {
                        _result = Montant.Zero;
                        foreach (string s in Section.Split(','))
                        {
                            if (s.StartsWith("-"))
                            {
                                // Substring(1) drops the minus sign to get the line number; a line
                                // the worksheet lacks is skipped rather than failing, and likewise
                                // a missing section below.
                                if (_chiffrier.Lignes.Contains(s.Substring(1)))
                                {
                                    _result -= _chiffrier.Lignes[(s.Substring(1))].Comparatif;
                                }
                            }
                            else
                            {
                                if (_chiffrier.Sections.Contains(s))
                                {
                                    _result += _chiffrier.Sections[s].Aggregate(Montant.Zero, (m, l) => m + l.Comparatif);
                                }
                            }
                        }
                    }

                    #endregion Velocity - Algo

                    else
                    {
                        // Outside Operation mode the balance is the details' debit total minus
                        // their credit total; for example, 500 - 200 = 300.
                        _result = Details.OperationDebit - Details.OperationCredit;
                    }

                    // Set only after the value is stored, so if the computation throws, the flag
                    // stays false and the next read retries.
                    _resultUpdated = true;
                }

                return _result;
            }
        }

        /// <summary>
        /// Detaches the handler so the worksheet no longer holds this sub-line through its event.
        /// Being explicit, it is reached only through IDisposable.
        /// </summary>
        void IDisposable.Dispose()
        {
            _chiffrier.ChiffrierChanged -= ChiffrierChiffrierChanged;
        }

        public SousLigneSoldeDebutActionnaires(
            ITypeComptabiliteProvider typeComptabilite,
            ILigne ligneChiffrier,
            SousLigneModel model,
            IChiffrier chiffrier,
            DetailsCreator detailsCreator,
            IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, detailsCreator, entiteJuridiqueProvider)
        {
            // Stores and checks the worksheet in one step; the readonly field can be set only in
            // the constructor.
            if ((_chiffrier = chiffrier) == null)
            {
                throw new ArgumentNullException("chiffrier");
            }

            _resultUpdated = false;
            chiffrier.ChiffrierChanged += ChiffrierChiffrierChanged;
        }

        ~SousLigneSoldeDebutActionnaires()
        {
            Dispose();
        }

        /// <summary>
        /// In Operation mode the operation columns show the details as entered. Otherwise they show
        /// the positive part of Result, and a zero result goes to debit.
        /// </summary>
        protected override Montant FormulaOperationDebit()
        {
            #region Velocity - Operation

            if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Details.OperationDebit;
            }

            #endregion Velocity - Operation

            #region Algo - Operation

            if (Result >= Montant.Zero)
            {
                return Result;
            }

            return Montant.Zero;

            #endregion Algo - Operation
        }

        /// <summary>
        /// Takes the magnitude of a negative Result, so for a Result of -300 this returns 300 while
        /// the debit side returns zero. A zero Result leaves credit at zero.
        /// </summary>
        protected override Montant FormulaOperationCredit()
        {
            #region Velocity - Operation

            if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Details.OperationCredit;
            }

            #endregion

            #region Algo - Operation

            if (Result < Montant.Zero)
            {
                return -1 * Result;
            }

            return Montant.Zero;

            #endregion Algo - Operation
        }

        /// <summary>
        /// Operation mode shows no balance-sheet amount at all. In other modes the credit side of the
        /// operation becomes the debit side of the balance sheet, so the opening balance is
        /// reversed.
        /// </summary>
        protected override Montant FormulaBilanDebit()
        {
            #region Client - Velocity

            if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Montant.Zero;
            }

            #endregion Client - Velocity

            #region Algo - Bilan

            if (Result < Montant.Zero)
            {
                return -1 * Result;
            }

            return Montant.Zero;

            #endregion Algo - Bilan
        }

        /// <summary>
        /// A Result of 300 lands here, on the side opposite the operation debit, which also shows
        /// 300; a negative Result gives zero here.
        /// </summary>
        protected override Montant FormulaBilanCredit()
        {
            #region Client - Velocity

            if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Montant.Zero;
            }

            #endregion

            #region Algo - Bilan

            if (Result >= Montant.Zero)
            {
                return Result;
            }

            return Montant.Zero;

            #endregion Algo - Bilan
        }

        /// <summary>
        /// Only marks the cache stale; recomputing waits for the next read of Result.
        /// </summary>
        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            _resultUpdated = false;
        }
    }
}
