/*
 * Conversion stage "9" copies notes and sign-off data from an old client's worksheet lines onto
 * the master sheets already held by the master-sheet manager. Type 10 lines are matched to a sheet
 * by label, with two display line numbers falling back to fixed sheet names. They set the sheet's
 * notes, preparer and reviewer, and its section when that is empty. Other lines go through the
 * worksheet mapping to a sub-line, then to the master-sheet line wrapping it, which takes the old
 * reference and note. Lines that match nothing are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
    public sealed class ClientStage9 : IClientConversionStage
    {
        #region Fields

        private readonly IFeuilleMaitresseManager _feuilleMaitresseManager;

        #endregion

        #region Properties

        public string Stage
        {
            get { return "9"; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The manager is required, and its master sheets must already exist when Execute runs,
        /// since this stage only updates them.
        /// </summary>
        public ClientStage9(IFeuilleMaitresseManager feuilleMaitresseManager)
        {
            if (feuilleMaitresseManager == null)
            {
                throw new ArgumentNullException("feuilleMaitresseManager");
            }

            _feuilleMaitresseManager = feuilleMaitresseManager;
        }

        #endregion

        #region Methods

        public void Execute(ConvertOptions convertOptions, global::Client.Client clientOld, Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld, ChiffrierMapping chiffrierMapping, EtatMapping etatMapping, IStatusReporter reporter)
        {
            if (reporter != null)
            {
                reporter.SetStatus("Conversion des feuilles maîtresses");
            }

            // Both lists are copied once, before the loop, and every old line is matched against
            // these same copies.
            List<FeuilleMaitresse> feuilles = new List<FeuilleMaitresse>(_feuilleMaitresseManager.FeuillesMaitresses);
            List<LigneFeuilleMaitresse> lignes = new List<LigneFeuilleMaitresse>(feuilles.SelectMany(f => f.Lignes));


            foreach (Chiffrier.Ligne ligneOldChiffrier in clientOld.chiffrier.Items)
            {
                if (ligneOldChiffrier.Type == 10)
                {
                    FeuilleMaitresse f = GetMappedFeuilleMaitresse(feuilles, ligneOldChiffrier);

                    if (f != null)
                    {
                        f.Notes = ligneOldChiffrier.Commentaire;
                        // An existing section is kept; the old note only fills an empty one.
                        f.Section = string.IsNullOrEmpty( f.Section ) ? ligneOldChiffrier.Note : f.Section;
                        f.PreparePar = ligneOldChiffrier.PreparerPar;
                        f.RevisePar = ligneOldChiffrier.RevisePar;
                    }
                }
                else
                {

                    ISousLigne ligne;
                    if (chiffrierMapping.TryGetMappedLigne(ligneOldChiffrier, out ligne))
                    {
                        // The first master-sheet line whose sub-line equals the mapped one
                        // receives the data. A mapped sub-line with no wrapping line is ignored.
                        LigneFeuilleMaitresse l = lignes.Find(l2 => l2.SousLigne.Equals(ligne));

                        if (l != null)
                        {
                            l.Ref = ligneOldChiffrier.Annotation;
                            l.Note = ligneOldChiffrier.Note;
                        }
                    }
                }
            }
        }

        private static FeuilleMaitresse GetMappedFeuilleMaitresse(List<FeuilleMaitresse> feuilles, Chiffrier.Ligne ligne)
        {
            if (ligne == null)
            {
                return null;
            }

            // The label match ignores case by upper-casing both sides, and it is tried before the
            // line-number fallbacks.
            FeuilleMaitresse f = feuilles.Find(f2 => f2.Name.ToUpper() == ligne.LibelleOriginal.ToUpper());

            if (f == null)
            {
                if (ligne.NoLigneAffiche == 60000)
                {
                    f = feuilles.Find(f2 => f2.Name == "Revenus");
                }

                if (ligne.NoLigneAffiche == 70000)
                {
                    f = feuilles.Find(f2 => f2.Name == "Dépenses");
                }
            }

            return f;
        }

        #endregion        
    }
}
