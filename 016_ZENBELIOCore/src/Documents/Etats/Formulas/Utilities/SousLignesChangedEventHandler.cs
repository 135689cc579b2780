/*
 * Attaches the inherited OnLignesChanged handler to Immobilisation lines and to the detail
 * collections of their sub-lines, then detaches it in exactly the same shape. BindLignes and
 * UnbindLignes apply identical filters and touch the same six events, so every subscription has a
 * matching removal. The constructor only forwards its arguments to LignesChangedEventHandlerBase.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises.Clients;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Utilities
{
    /// <summary>
    /// Listens to lines of type Immobilisation and forwards any sub-line or detail change to OnLignesChanged,
    /// so dependent formulas can be refreshed.
    /// </summary>
    internal class SousLignesChangedEventHandler : LignesChangedEventHandlerBase, ISousLignesChangedEventHandler
    {
        public SousLignesChangedEventHandler(IEntrepriseClient entrepriseClient, IChiffrier chiffrier, ListeLignes liste)
            : base(entrepriseClient, chiffrier, liste)
        {
        }

        /// <summary>
        /// Sub-lines are enumerated when this runs, so the detail events reached are those of the
        /// sub-lines present at bind time.
        /// </summary>
        protected override void BindLignes(System.Collections.Generic.IEnumerable<ILigne> lignes)
        {
            foreach (var ligne in lignes.Where(l => l.Model.LigneType == LigneType.Immobilisation))
            {
                ligne.SousLigneAdded += OnLignesChanged;
                ligne.SousLigneRemoved += OnLignesChanged;

                // Sub-lines of type SousLigneAcImmo are skipped, so changes to their details raise
                // nothing here; additions and removals of sub-lines are still seen through the two
                // line-level events.
                foreach (var sousLigne in ligne.SousLignes.Where(sl => !(sl is SousLigneAcImmo)))
                {
                    sousLigne.Details.DetailAdded += OnLignesChanged;
                    sousLigne.Details.DetailRemoved += OnLignesChanged;
                    sousLigne.Details.DetailInserted += OnLignesChanged;
                    sousLigne.Details.DetailsChanged += OnLignesChanged;
                }
            }
        }

        /// <summary>
        /// Must mirror BindLignes filter for filter and event for event; any mismatch would leave
        /// handlers attached after unbinding.
        /// </summary>
        protected override void UnbindLignes(System.Collections.Generic.IEnumerable<ILigne> lignes)
        {
            foreach (var ligne in lignes.Where(l => l.Model.LigneType == LigneType.Immobilisation))
            {
                ligne.SousLigneAdded -= OnLignesChanged;
                ligne.SousLigneRemoved -= OnLignesChanged;

                foreach (var sousLigne in ligne.SousLignes.Where(sl => !(sl is SousLigneAcImmo)))
                {
                    sousLigne.Details.DetailAdded -= OnLignesChanged;
                    sousLigne.Details.DetailRemoved -= OnLignesChanged;
                    sousLigne.Details.DetailInserted -= OnLignesChanged;
                    sousLigne.Details.DetailsChanged -= OnLignesChanged;
                }
            }
        }
    }  
}
