/*
 * Validates the client's identification data. Agricultural clients must have both a NIM and a FADQ
 * number. An examination-type report is rejected once the current period ends on or after the
 * cutoff date in the code, and the message points the user to Compilation. Nothing is checked when
 * no client is loaded, and no success entry is ever added.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

using System.Collections.Generic;

namespace ZENBELIO.Core.Diagnostics.IdentificationClient
{
    public class EntrepriseClientDiagnostic : Diagnostic
    {
        private IEntrepriseClientManager entrepriseClientManager;

        public EntrepriseClientDiagnostic(IEntrepriseClientManager entrepriseClientManager)
        {
            // Group is set here because AddError reads it, and DiagnosticResult throws on an empty
            // group.
            Group = "Identification";
            this.entrepriseClientManager = entrepriseClientManager;
        }

        protected override void InternalRun(List<DiagnosticResult> _results)
        {
                if (entrepriseClientManager.EntrepriseClient == null)
                return;

             var _entrepriseClient = entrepriseClientManager.EntrepriseClient;
             ZENBELIO.Data.Entreprises.Clients.NatureActivites natureActivite = _entrepriseClient.NatureActivites;
             var entrepireJuridique = _entrepriseClient.EntiteJuridique;
             var typeRapport = _entrepriseClient.Mandat.TypeRapport;
             var fin = entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin;


            if (natureActivite == ZENBELIO.Data.Entreprises.Clients.NatureActivites.Agricole)
            {
                 
                if (string.IsNullOrEmpty(_entrepriseClient.NumerosAgricoles.NIM))
                {
                    // AddError writes to the base class's list, which is the same list Run passed
                    // in as _results, so these errors are returned with the rest.
                    AddError("Le numéro de NIM est manquant.", "ID");
                }

                if (string.IsNullOrEmpty(_entrepriseClient.NumerosAgricoles.FADQ))
                {
                    AddError("Le numéro de FADQ est manquant.", "ID");
                }
            }

            if (typeRapport == TypeRapport.Mission_Examen && fin >= new System.DateTime(2021, 12, 14))
            {
                AddError("Pour se conformer à la norme canadienne pour services connexes (NCSC 4200) entrée en vigueur le 14 décembre 2021, veuillez changer le type de rapport pour Compilation", "ID");
            }
        }
    }
}
