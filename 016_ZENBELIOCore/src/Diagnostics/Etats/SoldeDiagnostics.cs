/*
 * Checks that opening equity balances agree, choosing the check by the client's legal form.
 * InternalRun invalidates the statement matching the legal form and runs its test into a local
 * list. Each branch then jumps to the Fiducie case, which adds either the shared success result or
 * all errors. Fiducie runs no test of its own and so always reports success. OSBL is routed to the
 * BNR test, and any unlisted legal form throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Diagnostics.Etats
{
    public class SoldeDiagnostics : EtatDiagnostic
    {
        private const string _GROUP = "Capitaux";
        private static readonly DiagnosticResult _AllSuccess = new DiagnosticResult(Result.Success, _GROUP, null, "Le solde de début balance");

        private readonly ChiffrierFormulas _chiffrierFormulas;
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        private const string SoldeDebutChiffrier = "301000, 310500";

        public SoldeDiagnostics(EtatFormulas etatFormulas, ChiffrierFormulas chiffrierFormulas, IEntrepriseClientManager entrepriseClientManager) : base(etatFormulas)
        {
            if (chiffrierFormulas == null)
            {
                throw new ArgumentNullException("chiffrierFormulas");
            }

            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }

            this._entrepriseClientManager = entrepriseClientManager;
            this._chiffrierFormulas = chiffrierFormulas;
        }

        protected override void InternalRun(List<Diagnostics.DiagnosticResult> results)
        {
            var _results = new List<DiagnosticResult>();
            // EntrepriseClient must be set, since it is read here without a null check.
            switch (_entrepriseClientManager.EntrepriseClient.EntiteJuridique)
            {
                case EntiteJuridique.Particulier_En_Affaires:
                    EtatFormulas.GetEtat(EtatTypes.CapitalProprietaire).Invalidate();
                    TestSoldeProprietaire(_results);
                    // C# forbids falling through from one case to the next, so goto case is used
                    // to reach the shared reporting code in Fiducie.
                    goto case EntiteJuridique.Fiducie;
                case EntiteJuridique.Societe_Nom_Collectif:
                case EntiteJuridique.Societe_Participation:
                case EntiteJuridique.Societe_Commandite:
                case EntiteJuridique.Co_Exploitation:
                    EtatFormulas.GetEtat(EtatTypes.CapitalAssocies).Invalidate();
                    TestSoldeAssocies(_results);
                    goto case EntiteJuridique.Fiducie;
                case EntiteJuridique.Societe_Capital_Action:
                case EntiteJuridique.OSBL:
                    EtatFormulas.GetEtat(EtatTypes.BNR).Invalidate();
                    TestSoldeActionnaires(_results);
                    goto case EntiteJuridique.Fiducie;
                case EntiteJuridique.Fiducie:
                    if (_results.Count == 0)
                    {
                        results.Add(_AllSuccess);
                        return;
                    }

                    results.AddRange(_results);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The worksheet's current total for "301000, 310500" is compared with the owner's capital
        /// statement Solde Fin of the previous period, both after AccountantRound. For example,
        /// etat 10 000 and chiffrier 9 950 give an error reporting a difference of 50 (etat -
        /// chiffrier).
        /// </summary>
        private void TestSoldeProprietaire(List<DiagnosticResult> _results)
        {
            Montant chiffrier = this._chiffrierFormulas.Courant(SoldeDebutChiffrier).AccountantRound();
            Montant etat = EtatFormulas.GetCellValue<Montant>(EtatTypes.CapitalProprietaire, "main", "Solde Fin", "Precedent")().AccountantRound();
            if (!Equals(etat, chiffrier))
            {
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "CP", string.Format("Les soldes de début et de fin ne balancent pas de {0}", etat - chiffrier)));
            }
        }

        /// <summary>
        /// Two independent checks can both add errors with key "CA". The first compares the
        /// worksheet total with the statement's current Solde Debut. The second compares that Solde
        /// Debut with the previous Solde Fin. Each message shows its difference in the order
        /// written, for example chiffrier 8 000 minus etatDebut 7 900 gives 100.
        /// </summary>
        private void TestSoldeAssocies(List<DiagnosticResult> _results)
        {
            Montant chiffrier = this._chiffrierFormulas.Courant(SoldeDebutChiffrier).AccountantRound();
            Montant etatDebut = EtatFormulas.GetCellValue<Montant>(EtatTypes.CapitalAssocies, "main", "Solde Debut", "Courant")().AccountantRound();
            Montant etatFin = EtatFormulas.GetCellValue<Montant>(EtatTypes.CapitalAssocies, "main", "Solde Fin", "Precedent")().AccountantRound();

            if (!Equals(chiffrier, etatDebut))
            {
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "CA", string.Format("Le solde du début du chiffrier et du capital des associés ne balancent pas de {0}", chiffrier - etatDebut)));
            }

            if (!Equals(etatDebut, etatFin))
            {
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "CA", string.Format("Les soldes de début et de fin ne balancent pas de {0}", etatDebut - etatFin)));
            }
        }

        /// <summary>
        /// No AccountantRound is applied here. The difference is opening balance plus related-party
        /// operations minus the previous closing balance, and any non-zero result is an error. For
        /// example, 5 000 + 200 - 5 200 = 0 passes, while 5 000 + 0 - 5 200 gives an error showing
        /// -200.
        /// </summary>
        private void TestSoldeActionnaires(List<DiagnosticResult> _results)
        {
            Montant soldeDebutCourant = this.EtatFormulas.GetCellValue<Montant>(EtatTypes.BNR, "main.Solde debut", "Solde", "Courant")();
            Montant operations = this.EtatFormulas.GetCellValue<Montant>(EtatTypes.BNR, "main.Solde debut", "Operation apparente", "Courant")();
            Montant soldeFinPrecedent = this.EtatFormulas.GetCellValue<Montant>(EtatTypes.BNR, "main", "Solde fin", "Precedent")();

            var soldeDiff = soldeDebutCourant + operations - soldeFinPrecedent;
            if (soldeDiff != Montant.Zero)
            {
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "BNR", string.Format("Les soldes de début et de fin ne balancent pas de {0}", soldeDiff)));
            }
        }

        private void TestSoldeOSBL(List<DiagnosticResult> _results)
        {
            Montant etatDebut = EtatFormulas.GetCellValue<Montant>(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", "Courant")().AccountantRound();
            Montant etatFin = EtatFormulas.GetCellValue<Montant>(EtatTypes.EvolutionActifsNets, "main", "Solde fin", "Precedent")().AccountantRound();

            if (!Equals(etatDebut, etatFin))
            {
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "BNR", string.Format("Les soldes de début et de fin ne balancent pas de {0}", etatDebut - etatFin)));
            }
        }
    }
}
