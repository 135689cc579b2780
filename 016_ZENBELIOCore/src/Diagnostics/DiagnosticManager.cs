/*
 * Builds one instance of each diagnostic at construction and gives each the managers and formula
 * objects it needs. The instances are kept in a dictionary keyed by their own concrete type.
 * Callers then run either one diagnostic, chosen by type argument, or all of them at once, and
 * collect their findings.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Core.Diagnostics.Etats;
using ZENBELIO.Core.Diagnostics.Chiffrier;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Diagnostics
{
    public class DiagnosticManager
    {
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each diagnostic type can be registered only
        /// once.
        /// </summary>
        private readonly Dictionary<Type, Diagnostic> diagnostics = new Dictionary<Type, Diagnostic>();

        public DiagnosticManager(EtatFormulas etatFormulas, ChiffrierFormulas chiffrierFormulas, IEtatsManager etatsManager, IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager,ZENBELIO.Documents.IDocumentsOrderManager notesOrderManager, IAgricoleManager agricoleManager)
        {
            // The PeriodeProvider is read once here, at construction, and that instance is kept; a
            // null entrepriseClientManager throws at this line rather than at run time.
            diagnostics.Add(typeof(IdentificationClient.PeriodesDiagnostics), new IdentificationClient.PeriodesDiagnostics(entrepriseClientManager.PeriodeProvider));
            diagnostics.Add(typeof(IdentificationClient.EntrepriseClientDiagnostic), new IdentificationClient.EntrepriseClientDiagnostic(entrepriseClientManager));

            diagnostics.Add(typeof(Chiffrier.ChiffrierActionsDiagnostics), new Chiffrier.ChiffrierActionsDiagnostics(chiffrierManager));
            diagnostics.Add(typeof(Chiffrier.ChiffrierDebiteurCrediteurDiagnostics), new Chiffrier.ChiffrierDebiteurCrediteurDiagnostics(chiffrierManager, entrepriseClientManager));
            diagnostics.Add(typeof(Chiffrier.ChiffrierDettesDiagnostics), new Chiffrier.ChiffrierDettesDiagnostics(chiffrierManager));
            diagnostics.Add(typeof(Chiffrier.ChiffrierObligationsLocationAcquisition), new Chiffrier.ChiffrierObligationsLocationAcquisition(chiffrierManager));
            diagnostics.Add(typeof(Chiffrier.ChiffrierIGRFDiagnostics), new Chiffrier.ChiffrierIGRFDiagnostics(chiffrierManager, entrepriseClientManager));

            diagnostics.Add(typeof(Chiffrier.ChiffrierImmosDiagnostics), new Chiffrier.ChiffrierImmosDiagnostics(chiffrierManager));
            diagnostics.Add(typeof(Chiffrier.ChiffrierPlacementsDiagnostics), new Chiffrier.ChiffrierPlacementsDiagnostics(chiffrierManager));
            diagnostics.Add(typeof(Chiffrier.ChiffrierStocksDiagnostics), new Chiffrier.ChiffrierStocksDiagnostics(chiffrierManager, entrepriseClientManager));

            diagnostics.Add(typeof(Chiffrier.ChiffrierTEDFDiagnostics), new Chiffrier.ChiffrierTEDFDiagnostics(chiffrierManager, entrepriseClientManager));

            diagnostics.Add(typeof(Agricole.UniteProductiveDiagnostics), new Agricole.UniteProductiveDiagnostics(chiffrierManager, agricoleManager) );

            diagnostics.Add(typeof(Etats.BilanDiagnostics), new Etats.BilanDiagnostics(etatFormulas));
            diagnostics.Add(typeof(Etats.CapitalDiagnostics), new Etats.CapitalDiagnostics(etatFormulas, chiffrierFormulas, entrepriseClientManager));
            diagnostics.Add(typeof(Etats.FluxDiagnostics), new Etats.FluxDiagnostics(etatFormulas, entrepriseClientManager));
            diagnostics.Add(typeof(Etats.ImpotsDiagnostics), new Etats.ImpotsDiagnostics(etatFormulas, etatsManager, entrepriseClientManager));
            diagnostics.Add(typeof(Etats.NotesCocheesDiagnostics), new Etats.NotesCocheesDiagnostics(notesOrderManager));
            diagnostics.Add(typeof(Etats.OperationsApparentesDiagnostics), new Etats.OperationsApparentesDiagnostics(etatsManager, chiffrierFormulas));
            diagnostics.Add(typeof(Etats.SoldeDiagnostics), new Etats.SoldeDiagnostics(etatFormulas, chiffrierFormulas, entrepriseClientManager));

        }

        #region Methods

        /// <summary>
        /// The lookup key is typeof(T), so T must be the exact registered type, not a base type or
        /// an interface. An unregistered type returns an empty list instead of an error. The result
        /// is the diagnostic's own internal list, and that diagnostic's next Run clears and refills
        /// it.
        /// </summary>
        public IEnumerable<DiagnosticResult> RunDiagnostics<T>()
        {
            if(diagnostics.ContainsKey(typeof(T)))
                return diagnostics[typeof(T)].Run();

            return new List<DiagnosticResult>();
        }

        /// <summary>
        /// Copies each diagnostic's results into a fresh list, so later runs do not change the
        /// returned list. Dictionary enumeration order is not guaranteed to follow registration
        /// order, so callers should not rely on the order of the groups.
        /// </summary>
        public IEnumerable<DiagnosticResult> RunDiagnostics()
        {
            List<DiagnosticResult> _results = new List<DiagnosticResult>();

            foreach(Diagnostic d in diagnostics.Values)
            {
                _results.AddRange(d.Run());
            }

            return _results;
        }

        #endregion Methods
    }
}
