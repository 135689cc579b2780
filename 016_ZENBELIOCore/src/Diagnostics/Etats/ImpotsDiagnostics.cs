/*
 * Checks the income tax note and the future tax note against the income statement and the balance
 * sheet, for share-capital companies only. InternalRun returns without any result when there is no
 * client, when the client is not Societe_Capital_Action, or when neither note is activated.
 * Otherwise it invalidates both notes in EtatFormulas, runs Balance and then BalanceImpotsFuturs
 * into a local list, and adds AllSuccess only if that list stays empty. Each check method also
 * tests its own note's activation, so one activated note is enough to run the checks.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Diagnostics.Etats
{
    public class ImpotsDiagnostics : EtatDiagnostic
    {
        private const string GroupName = "Impôts sur les bénéfices";
        private const string GroupName2 = "Impôts futurs";
        private readonly IEtatsManager etatsManager;
        private readonly IEntrepriseClientManager entrepriseClientManager;

        private static readonly DiagnosticResult AllSuccess = new DiagnosticResult(Result.Success, GroupName, null, "L'impôt sur les bénéfices balance avec les états des résultats");

        public ImpotsDiagnostics(EtatFormulas etatFormulas, IEtatsManager etatsManager, IEntrepriseClientManager entrepriseClientManager) : base(etatFormulas)
        {
            if (etatsManager == null) throw new ArgumentNullException("etatsManager");
            if (entrepriseClientManager == null) throw new ArgumentNullException("entrepriseClientManager");

            this.entrepriseClientManager = entrepriseClientManager;
            this.etatsManager = etatsManager;
        }

        protected override void InternalRun(List<Diagnostics.DiagnosticResult> results)
        {
            // This early return adds nothing, not even a success result. The null check on
            // EntrepriseClient here is what lets Balance and BalanceImpotsFuturs read
            // EntrepriseClient.Periodes without checking it again.
            if (this.entrepriseClientManager.EntrepriseClient == null || this.entrepriseClientManager.EntrepriseClient.EntiteJuridique != EntiteJuridique.Societe_Capital_Action || (!this.etatsManager.GetEtat(NoteTypes.NC_Impots_Sur_Benefices).Activated && !this.etatsManager.GetEtat(NoteTypes.NC_Actif_Passif_Impots_Futurs).Activated))
            {
                return;
            }

            // Both notes are invalidated before any GetCellValue call below; moving these lines
            // after the checks would let the checks read the notes before invalidation.
            EtatFormulas.GetEtat(NoteTypes.NC_Impots_Sur_Benefices).Invalidate();
            EtatFormulas.GetEtat(NoteTypes.NC_Actif_Passif_Impots_Futurs).Invalidate();


            var myResults = new List<DiagnosticResult>();
            
            this.Balance(myResults);
            this.BalanceImpotsFuturs(myResults);

            if (myResults.Count == 0)
            {
                results.Add(AllSuccess);
                return;
            }

            results.AddRange(myResults);
        }

        private void Balance(List<DiagnosticResult> results)
        {
            if (!this.etatsManager.GetEtat(NoteTypes.NC_Impots_Sur_Benefices).Activated)
            {
                return;
            }
            
            Montant MontantCourantI = this.EtatFormulas.GetCellValue<Montant>(NoteTypes.NC_Impots_Sur_Benefices, "Main","Total", "Courant")();
            Montant MontantPrecedentI = this.EtatFormulas.GetCellValue<Montant>(NoteTypes.NC_Impots_Sur_Benefices, "Main", "Total", "Precedent")();
            Montant MontantCourantE = this.EtatFormulas.GetCellValue<Montant>(EtatTypes.Resultat, "main.Impots", "Impots exigibles", "Courant")();
            Montant MontantPrecedentE = this.EtatFormulas.GetCellValue<Montant>(EtatTypes.Resultat, "main.Impots", "Impots exigibles", "Precedent")();
            Pourcentage TauxFederalCourant = this.EtatFormulas.GetCellValue<Pourcentage>(NoteTypes.NC_Impots_Sur_Benefices, "Main.Chiffres", "Taux Revenu Fed", "Courant")();
            Pourcentage TauxFederalPrecedent = this.EtatFormulas.GetCellValue<Pourcentage>(NoteTypes.NC_Impots_Sur_Benefices, "Main.Chiffres", "Taux Revenu Fed", "Precedent")();
            Pourcentage TauxProvincialCourant = this.EtatFormulas.GetCellValue<Pourcentage>(NoteTypes.NC_Impots_Sur_Benefices, "Main.Chiffres", "Taux Revenu Prov", "Courant")();
            Pourcentage TauxProvincialPrecedent = this.EtatFormulas.GetCellValue<Pourcentage>(NoteTypes.NC_Impots_Sur_Benefices, "Main.Chiffres", "Taux Revenu Prov", "Precedent")();

            // The current federal and provincial rates must both be non-zero. The previous rates
            // are required only when AnneeFiscaleUnique is false. For example, with
            // AnneeFiscaleUnique true, current rates 15 % and 11.5 %, and zero previous rates, no
            // error is added.
            if (TauxFederalCourant == Pourcentage.Zero || TauxProvincialCourant == Pourcentage.Zero || (!this.entrepriseClientManager.EntrepriseClient.Periodes.AnneeFiscaleUnique && (TauxFederalPrecedent == Pourcentage.Zero || TauxProvincialPrecedent == Pourcentage.Zero)))
            {
                results.Add(new DiagnosticResult(Result.Error, GroupName, "IB", "L'impôt sur les bénéfices ne contient pas de taux d'impositions"));
            }

            // Current and previous amounts must both match, and one error covers either mismatch.
            // For example, courant 1 200 against 1 200 but précédent 900 against 950 still gives
            // the error. Both this error and the rate error can be added, and both use the key
            // "IB".
            if (!Equals(MontantCourantI, MontantCourantE) || !Equals(MontantPrecedentI, MontantPrecedentE))
            {
                results.Add(new DiagnosticResult(Result.Error, GroupName, "IB", "L'impôt sur les bénéfices ne balance pas avec l'état des résultats"));
            }
        }

        private void BalanceImpotsFuturs(List<DiagnosticResult> results)
        {
            if (!EtatFormulas.GetEtat(NoteTypes.NC_Actif_Passif_Impots_Futurs).Activated)
            {
                return;
            }

            Montant montantVentilation = this.EtatFormulas.GetCellValue<Montant>(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main.Ventilation", "Total", "Courant")();
            Montant montantSolde = this.EtatFormulas.GetCellValue<Montant>(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main", "Total", "Courant")();
            
            // Only the current period is compared here: the Main.Ventilation total must equal the
            // Main total.
            if (!Equals(montantSolde, montantVentilation))
            {
                results.Add(new DiagnosticResult(Result.Error, GroupName2, "AIF", "La sommme du détails des impôts futurs ne correspond pas au solde d'impôts futurs présenté au bilan"));
            }

            Montant montantActif = this.EtatFormulas.GetCellValue<Montant>(EtatTypes.Bilan, "main.Actif", "Impots futurs actif CT", "Courant")();
            Montant montantPassif = this.EtatFormulas.GetCellValue<Montant>(EtatTypes.Bilan, "main.Passif", "Impots futurs passif CT", "Courant")();

            // A non-zero short-term asset is flagged only when the current period starts on or
            // after the cutoff date built here. The comparison is inclusive, so a period starting
            // exactly on that date is flagged. Asset and liability produce separate errors, both
            // with key "B".
            if (montantActif != Montant.Zero && entrepriseClientManager.EntrepriseClient.Periodes.Courant.Debut >= new DateTime(2021, 01, 01))
            {
                results.Add(new DiagnosticResult(Result.Error, GroupName2, "B", "Pour les exercices ouverts à compter du 1er janvier 2021, les actifs d'impôts futurs court terme doivent être reclassés long terme."));
            }

            if (montantPassif != Montant.Zero && entrepriseClientManager.EntrepriseClient.Periodes.Courant.Debut >= new DateTime(2021, 01, 01))
            {
                results.Add(new DiagnosticResult(Result.Error, GroupName2, "B", "Pour les exercices ouverts à compter 1er janvier 2021, les passifs d'impôts futurs court terme doivent être reclassés long terme."));
            }
        }
    }
}
