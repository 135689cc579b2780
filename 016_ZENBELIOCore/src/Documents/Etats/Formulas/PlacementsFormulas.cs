/*
 * Totals acquisition cost, disposition and gain or loss over the placement details of the current
 * chiffrier. Matching lines are collected into a cached list, which is rebuilt on the next request
 * after the manager raises ChiffrierChanged or ContraintesChanged. Each total walks the cached
 * lines' sub-lines and keeps the details that are DetailPlacement. It then sums one field from
 * Montant.Zero and rounds the sum once at the end.
 */
namespace ZENBELIO.Core.Documents.Etats.Formulas
{
    using ZENBELIO.Core.Managers;
    using ZENBELIO.Data.Types;
    using ZENBELIO.Data.Chiffrier;
    using ZENBELIO.Data.Chiffrier.Details;
    using ZENBELIO.Data.Chiffrier.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PlacementsFormulas
    {
        private readonly IChiffrierManager _chiffrierManager;
        /// <summary>
        /// Cache of placement lines, valid only while _lignesFound is true.
        /// </summary>
        private readonly List<ILigne> _lignesPlacement;
        
        #region Fields

        private bool _lignesFound;

        #endregion

        #region Constructors

        public PlacementsFormulas(IChiffrierManager chiffrierManager)
        {
            if (chiffrierManager == null)
            {
                throw new ArgumentNullException("chiffrierManager");
            }

            _chiffrierManager = chiffrierManager;
            // Both events only clear the cache flag; the lines are recomputed on the next call.
            chiffrierManager.ChiffrierChanged += ChiffrierManagerChiffrierChanged;
            chiffrierManager.ContraintesChanged += ChiffrierManagerChiffrierChanged;

            _lignesFound = false;
            _lignesPlacement = new List<ILigne>();
        }

        /// <summary>
        /// Detaches the two handlers registered in the constructor.
        /// </summary>
        ~PlacementsFormulas()
        {
            _chiffrierManager.ChiffrierChanged -= ChiffrierManagerChiffrierChanged;
            _chiffrierManager.ContraintesChanged -= ChiffrierManagerChiffrierChanged;
        }

        private void ChiffrierManagerChiffrierChanged(object sender, EventArgs e)
        {
            _lignesFound = false;
        }

        #endregion


        #region Private Methods

        private IEnumerable<ILigne> GetLignesPlacement()
        {
            if (!_lignesFound)
            {
                // Cleared before refilling so lines from a previous chiffrier do not linger.
                _lignesPlacement.Clear();
                // Only Placement, PlacementAvecCourtTerme and PlacementParts lines are kept; details of other line types
                // are never counted.
                _lignesPlacement.AddRange(_chiffrierManager.Chiffrier.Lignes.Where(l => l.Model.LigneType == LigneType.Placement ||
                                                                                       l.Model.LigneType == LigneType.PlacementAvecCourtTerme ||
                                                                                       l.Model.LigneType == LigneType.PlacementParts));
                _lignesFound = true;
            }

            return _lignesPlacement;
        }

        /// <summary>
        /// Lazy query that reads the cached list when enumerated. Details of other types become
        /// null through the as cast and are filtered out.
        /// </summary>
        private IEnumerable<DetailPlacement> GetDetails()
        {
            return GetLignesPlacement()
                   .SelectMany(l => l.SousLignes)
                   .SelectMany(sl => sl.Details)
                   .Select(d => d as DetailPlacement)
                   .Where(d => d != null);
        }

        #endregion


        #region Method

        public Montant CoutAcquisition()
        {
            // Rounds the total once rather than each detail. With no details the result is the
            // rounded Montant.Zero.
            return GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.CoutAcquisition).Round();
        }

        /// <summary>
        /// Keeps only details whose owning line (Parent.SousLigne.Ligne) is among the given lines.
        /// Called with no lines, it returns zero.
        /// </summary>
        public Montant CoutAcquisition(params ILigne[] lignes)
        {
            return GetDetails().Where(d => lignes.Contains(d.Parent.SousLigne.Ligne)).Aggregate(Montant.Zero, (m, d) => m + d.CoutAcquisition).Round();
        }

        public Montant Disposition()
        {
            return GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.Disposition).Round();
        }

        public Montant Disposition(params ILigne[] lignes)
        {
            return GetDetails().Where(d => lignes.Contains(d.Parent.SousLigne.Ligne)).Aggregate(Montant.Zero, (m, d) => m + d.Disposition).Round();
        }

        public Montant Gain()
        {
            return GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.PerteGain).Round();
        }

        #endregion
    }
}
