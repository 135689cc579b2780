/*
 * Checks that the capital statement agrees with the chiffrier for the current period. Depending on
 * the client's legal entity, it reads either the owner's capital statement with the particulier
 * accounts, or the partners' capital statement with the associés accounts. Contributions and
 * deductions are compared separately. OSBL and Succession clients are skipped and get no result at
 * all. Each non-zero difference adds one error with source CP or CA; otherwise a single success
 * message is added.
 */
using System;
using System.Collections.Generic;

using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.Diagnostics;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Diagnostics.Etats
{
    public class CapitalDiagnostics : EtatDiagnostic
    {
        private const string _GROUP = "Capitaux";
        private readonly ChiffrierFormulas _chiffrierFormulas;
        /* Comptes associés */
        private const string ApportsChiffrier_Associes = "313000-313010";
        private const string DeductionsChiffrier_Associes = "315000, 319000";
        /* Comptes du particulier */
        private const string ApportsChiffrier_Particulier = "303000-303010";
        private const string DeductionsChiffrier_Particulier = "304000, 305000";

        /// <summary>
        /// Both formula objects and the client manager are required; the base constructor checks
        /// EtatFormulas.
        /// </summary>
        public CapitalDiagnostics(Documents.Etats.Formulas.EtatFormulas etatFormulas, ChiffrierFormulas chiffrierFormulas, IEntrepriseClientManager entrepriseClientManager) : base(etatFormulas)
        {
            if(chiffrierFormulas == null)
                throw new ArgumentNullException("chiffrierFormulas");

            if(entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");

            _entrepriseClientManager = entrepriseClientManager;
            _chiffrierFormulas = chiffrierFormulas;
        }

        #region Protected properties and methods

        protected override void InternalRun(List<DiagnosticResult> results)
        {
            // Returns before any statement is touched, so these two entity types produce neither
            // an error nor a success entry.
            if(_entrepriseClientManager.EntrepriseClient.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.OSBL || _entrepriseClientManager.EntrepriseClient.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Succession)
                return;

            // Both capital statements are invalidated before reading, whichever one Balance uses
            // for this entity.
            EtatFormulas.GetEtat(EtatTypes.CapitalProprietaire).Invalidate();
            EtatFormulas.GetEtat(EtatTypes.CapitalAssocies).Invalidate();

            List<DiagnosticResult> _results = new List<DiagnosticResult>();

            Balance(_results);

            if(_results.Count == 0)
                results.Add(new DiagnosticResult(Result.Success, _GROUP, null, string.Format("Le capital {0} balance avec une différence de moins de 1 $", GetTypecapital())));
            else
                results.AddRange(_results);
        }

        /// <summary>
        /// Only Particulier_En_Affaires gets the owner wording; every other entity that reaches
        /// this point gets the partners' wording.
        /// </summary>
        private string GetTypecapital()
        {
            if(_entrepriseClientManager.EntrepriseClient.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Particulier_En_Affaires)
                return "du propriétaire";
            else
                return "des associés";
        }

        #endregion Protected properties and methods

        #region Methods



        /* Methodes privée*/

        private void Balance(List<DiagnosticResult> _results)
        {
            // Balance uses the same entity test as GetTypecapital to pick both the statement and
            // the account set, so the message wording always matches the data that was read.
            Montant ApportsCHIFFRIER;
            Montant ApportsETATS;

            Montant DeductionsCHIFFRIER;
            Montant DeductionsETATS;

            string _Source = string.Empty;

            if(_entrepriseClientManager.EntrepriseClient.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Particulier_En_Affaires)
            {
                _Source = "CP";

                ApportsCHIFFRIER = _chiffrierFormulas.Courant(ApportsChiffrier_Particulier);
                DeductionsCHIFFRIER = _chiffrierFormulas.Courant(DeductionsChiffrier_Particulier);

                // GetCellValue returns a function, which is invoked at once with (); the addition
                // lambda is the combining function passed to it.
                ApportsETATS =
                    EtatFormulas.GetCellValue<Montant>(EtatTypes.CapitalProprietaire, "main.Ajouts", "Additionnel", "Courant",
                                                       (m1, m2) => m1 + m2)();

                DeductionsETATS =
                    EtatFormulas.GetCellValue<Montant>(EtatTypes.CapitalProprietaire, "main.Deductions", "Courant",
                                                       (m1, m2) => m1 + m2)();

            }
            else
            {
                _Source = "CA";

                ApportsCHIFFRIER = _chiffrierFormulas.Courant(ApportsChiffrier_Associes);
                DeductionsCHIFFRIER = _chiffrierFormulas.Courant(DeductionsChiffrier_Associes);

                ApportsETATS =
                    EtatFormulas.GetCellValue<Montant>(EtatTypes.CapitalAssocies, "main.Ajouts", "Additionnel", "Courant",
                                                       (m1, m2) => m1 + m2)();

                DeductionsETATS =
                    EtatFormulas.GetCellValue<Montant>(EtatTypes.CapitalAssocies, "main.Deductions", "Courant",
                                                       (m1, m2) => m1 + m2)();
            }

            // Contributions are compared as they are, statement minus chiffrier: 1 000 on the
            // statement and 900 in the chiffrier give a difference of 100.
            Montant DIFFAPPORT = ApportsETATS - ApportsCHIFFRIER;
            // Balances when the chiffrier deductions equal the statement deductions with the
            // opposite sign: statement 500 and chiffrier -500 give 500 - (-500 * -1) = 0.
            Montant DIFFDEDUCTIONS = DeductionsETATS - (DeductionsCHIFFRIER * -1);



            if(DIFFAPPORT != Montant.Zero)
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, _Source, string.Format("Le capital {0} (apports) ne balance pas de {1} (apports aux états financiers {2} et au chiffrier {3}), compléter le détail des apports", GetTypecapital(), DIFFAPPORT, ApportsETATS, ApportsCHIFFRIER)));

            if(DIFFDEDUCTIONS != Montant.Zero)
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, _Source, string.Format("Le capital {0} (déductions) ne balance pas de {1} (déductions aux états financiers {2} et au chiffrier {3}", GetTypecapital(), DIFFDEDUCTIONS, DeductionsETATS, DeductionsCHIFFRIER)));
        }
        #endregion Methods

        /// <summary>
        /// Set only in the constructor, which rejects null; InternalRun, GetTypecapital and Balance
        /// all read it.
        /// </summary>
        private readonly IEntrepriseClientManager _entrepriseClientManager;
    }
}
