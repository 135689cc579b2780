/*
 * Checks the IGRF codes on chiffrier sub-lines. InternalRun first reports, as errors, the used
 * lines in a fixed selection that have no code. It then checks that each nonzero Creances,
 * Crediteurs, FraisPayesAvances and FraisCourus sub-line shares its code with some nonzero revenue
 * or expense sub-line, and reports each one without a match as a warning. Both checks write to a
 * local list, so the success result appears only when neither of them reports anything.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using System.Collections.Generic;
using System.Linq;
using static ZENBELIO.Data.Entreprises.Clients.Mandats.MethodeComptabilite;

namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
    public class ChiffrierIGRFDiagnostics : ChiffrierDiagnostic
    {
        private const string GroupName = "Chiffrier";

        private static readonly DiagnosticResult AllSuccess = new DiagnosticResult(Result.Success, GroupName, null, "Toutes les lignes utilisées ont un numéro IGRF");

        private const string Selection = "/279500/279900/287300/300000-320000/332500/338400/468000/468500/500200/500200/605500/505000";
        private const string Creances = "s120000/127000-127800/125500/128200";
        private const string FraisPayesAvances = "s145000";
        private const string Crediteurs = "s215000/219100-222200";
        private const string FraisCourus = "s230000";

        /// <summary>
        /// {0} is the sub-line's Libelle and {1} is its NoLigne.
        /// </summary>
        private const string DesDecriptionIGRFFail = "{0} : la ligne n'a pas de numéro IGRF (Ligne {1})";

        /// <summary>
        /// Every linkage message takes the Libelle and NoLigne of the sub-line that has no match.
        /// </summary>
        private const string CreancesNonAssocieRevenu = "L'IGRF du débiteur \"{0}\" (Ligne: {1}) ne correspond à aucun revenu.";
        private const string FraisPayesAvancesNonAssocieDepense = "L'IGRF du frais payé d'avance \"{0}\" (Ligne: {1}) ne correspond à aucune dépense.";

        private const string CrediteurNonAssocieDepense = "L'IGRF du créditeur \"{0}\" (Ligne: {1}) ne correspond à aucune dépense.";
        private const string FraisCouruNonAssocieDepense = "L'IGRF du frais couru \"{0}\" (Ligne: {1}) ne correspond à aucune dépense.";

        /// <summary>
        /// Both dependencies go straight to the base, and this class keeps no fields of its own.
        /// </summary>
        internal ChiffrierIGRFDiagnostics(ZENBELIO.Data.Chiffrier.IChiffrierProvider chiffrier, IEntrepriseClientManager entrepriseClientManager) : base(chiffrier, entrepriseClientManager)
		{ }

        protected override void InternalRun(List<DiagnosticResult> results)
        {
            List<DiagnosticResult> _results = new List<DiagnosticResult>();
            // The call order fixes the order of results: missing-code errors come before linkage
            // warnings.
            UsedLinesHaveIGRF(_results);
            T2042_2125_776_Check(_results);
            if (_results.Count == 0)
                results.Add(AllSuccess);
            else
                results.AddRange(_results);
        }

        /// <summary>
        /// Skipped when there is no client, when the mandate uses the Caisse method, or for
        /// the BNR legal entity.
        /// </summary>
        private void T2042_2125_776_Check(List<DiagnosticResult> internalresults)
        {
            // EntrepriseClient is tested first because the next two conditions read its Mandat and
            // EntiteJuridique.
            if (EntrepriseClient == null)
                return;
            if (EntrepriseClient.Mandat.MethodeComptabilite == Caisse)
                return;
            if (EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Capital_Action)
                return;

            // Only sub-lines with a nonzero current amount take part, on both sides of each match.
            var creances = GetSousLignes(Creances).Where(sl => sl.Courant != Montant.Zero);
            var creditor = GetSousLignes(Crediteurs).Where(sl => sl.Courant != Montant.Zero);
            var fraispayesavances = GetSousLignes(FraisPayesAvances).Where(sl => sl.Courant != Montant.Zero);
            var fraiscourus = GetSousLignes(FraisCourus).Where(sl => sl.Courant != Montant.Zero);
            // The revenue and expense pools use inline selections. Because they are deferred Where
            // queries, each one is enumerated again for every outer sub-line, so the work grows
            // with the outer count times the pool size.
            var revenus = GetSousLignes("s400100-462000, s600000, s800000").Where(sl => sl.Courant != Montant.Zero);
            var depenses = GetSousLignes("s500000-575000, s610000-760000, s820000").Where(sl => sl.Courant != Montant.Zero);


            // For each Creances sub-line, found starts false and becomes true only when its NoIGRF
            // exactly matches the code of some revenue line. Example: a sub-line coded X raises
            // nothing if any nonzero revenue line is also coded X.
            foreach (ISousLigne slCreance in creances)
            {
                bool found = false;
                if (slCreance.NoIGRF != "9600") // 9600 : Uniquement le fisc
                {
                    foreach (ISousLigne slRevenu in revenus)
                    {
                        if (slCreance.NoIGRF == slRevenu.NoIGRF)
                        {
                            found = true;
                            break;
                        }
                    }
                }

                // A sub-line with no match yields a Warning, unlike the Error produced by
                // UsedLinesHaveIGRF.
                if (!found)
                    internalresults.Add(new DiagnosticResult(Result.Warning, GroupName, slCreance.NoSousLigneComplet, string.Format(CreancesNonAssocieRevenu, slCreance.Libelle, slCreance.NoLigne)));
            }

            // The Crediteurs, FraisPayesAvances and FraisCourus sub-lines are all matched against
            // the same expense pool with the same loop shape; only the message differs.
            foreach (ISousLigne slCreditor in creditor)
            {
                bool found = false;
                if (slCreditor.NoIGRF != "9790")// 9790 : Pas de dépense
                {
                    foreach (ISousLigne slDepense in depenses)
                    {
                        if (slCreditor.NoIGRF == slDepense.NoIGRF)
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                    internalresults.Add(new DiagnosticResult(Result.Warning, GroupName, slCreditor.NoSousLigneComplet, string.Format(CrediteurNonAssocieDepense, slCreditor.Libelle, slCreditor.NoLigne)));
            }

            foreach (ISousLigne slFraisPayesAvances in fraispayesavances)
            {
                bool found = false;
                if (slFraisPayesAvances.NoIGRF != "9790")// 9790 : Pas de dépense
                {
                    foreach (ISousLigne slDepense in depenses)
                    {
                        if (slFraisPayesAvances.NoIGRF == slDepense.NoIGRF)
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                    internalresults.Add(new DiagnosticResult(Result.Warning, GroupName, slFraisPayesAvances.NoSousLigneComplet, string.Format(FraisPayesAvancesNonAssocieDepense, slFraisPayesAvances.Libelle, slFraisPayesAvances.NoLigne)));
            }

            foreach (ISousLigne slFraisCourus in fraiscourus)
            {
                bool found = false;
                if (slFraisCourus.NoIGRF != "9790")// 9790 : Pas de dépense
                {
                    foreach (ISousLigne slDepense in depenses)
                    {
                        if (slFraisCourus.NoIGRF == slDepense.NoIGRF)
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                    internalresults.Add(new DiagnosticResult(Result.Warning, GroupName, slFraisCourus.NoSousLigneComplet, string.Format(FraisCouruNonAssocieDepense, slFraisCourus.Libelle, slFraisCourus.NoLigne)));
            }
        }

        private void UsedLinesHaveIGRF(List<DiagnosticResult> results)
        {
            // Lines whose current amount is zero count as unused and are skipped.
            IEnumerable<ISousLigne> used = GetSousLignes(Selection).Where(sl => sl.Courant != Montant.Zero);
            foreach (ISousLigne sousLigne in used)
            {
                // A null or empty code fails, while a code made only of spaces passes.
                if (string.IsNullOrEmpty(sousLigne.NoIGRF))
                    results.Add(new DiagnosticResult(Result.Error, GroupName, sousLigne.NoSousLigneComplet, string.Format(DesDecriptionIGRFFail, sousLigne.Libelle, sousLigne.NoLigne)));
            }
        }
    }
}
