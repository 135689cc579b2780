/*
 * Computes a three-level difference between two chiffrier models: meta-sections, then the sections
 * inside matched meta-sections, then the lines inside matched sections. Items at each level are
 * matched only by ModelID. An item found only in the target becomes an Add delta that carries its
 * preceding sibling in the target. An item found only in the original becomes a Remove delta. A
 * matched pair becomes a Change delta only if something below it differs. Unchanged matches return
 * null from the private helpers and are left out, so a parent includes only children that actually
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Model.Delta;

namespace ZENBELIO.Data.Chiffrier.Factories.Delta
{
    public class ChiffrierModelDeltaFactory : IChiffrierModelDeltaFactory
    {
        /// <summary>
        /// Deltas come out in a fixed order: Add and Change deltas first, in target order, then
        /// Remove deltas, in original order. The result is never null; if nothing differs, it wraps
        /// an empty list.
        /// </summary>
        public ChiffrierModelDelta GetDelta(ChiffrierModel original, ChiffrierModel target)
        {
            List<MetaSectionModelDelta> tmp_MetaSectionDeltas = new List<MetaSectionModelDelta>();
            // This holds the previous target meta-section whether or not that one was itself
            // matched. An Add therefore records the meta-section just before it in the target, or
            // null when the addition comes first.
            IMetaSectionModel metaSection_precedent = null;
            foreach (IMetaSectionModel metaSection in target)
            {
                // Only the first original with the same ModelID is used, so duplicate IDs in the
                // original are never diffed beyond that first one. The static string.Equals treats
                // two null IDs as equal.
                IMetaSectionModel metaSection_correspondant = original.FirstOrDefault(m => string.Equals(m.ModelID, metaSection.ModelID));
                if (metaSection_correspondant != null)
                {
                    MetaSectionModelDelta delta = getMetaSectionDelta(metaSection_correspondant, metaSection);
                    // A null delta means the matched meta-section has no section-level
                    // differences, so nothing is recorded for it.
                    if (delta != null)
                        tmp_MetaSectionDeltas.Add(delta);
                }
                else
                {
                    tmp_MetaSectionDeltas.Add(new MetaSectionModelDelta(DeltaOperation.Add, metaSection, metaSection_precedent));
                }
                metaSection_precedent = metaSection;
            }

            // This second pass finds removals by scanning the whole target for each original item,
            // so its cost grows as original size times target size.
            foreach (IMetaSectionModel metaSection in original)
            {
                if (!target.Any(m => string.Equals(m.ModelID, metaSection.ModelID)))
                    tmp_MetaSectionDeltas.Add(new MetaSectionModelDelta(DeltaOperation.Remove, metaSection));
            }

            return new ChiffrierModelDelta(tmp_MetaSectionDeltas);
        }

        /// <summary>
        /// The Change delta is built from the original meta-section, not the target one, and
        /// carries only the section deltas collected below.
        /// </summary>
        private MetaSectionModelDelta getMetaSectionDelta(IMetaSectionModel original, IMetaSectionModel target)
        {
            List<SectionModelDelta> tmp_DeltaSections = new List<SectionModelDelta>();
            ISectionModel section_precedente = null;
            foreach (ISectionModel section in target)
            {
                ISectionModel section_correspondante = original.FirstOrDefault(s => string.Equals(s.ModelID, section.ModelID));
                if (section_correspondante != null)
                {
                    SectionModelDelta delta = getSectionDelta(section_correspondante, section);
                    if (delta != null)
                        tmp_DeltaSections.Add(delta);
                }
                else
                {
                    tmp_DeltaSections.Add(new SectionModelDelta(DeltaOperation.Add, section, section_precedente));
                }
                section_precedente = section;
            }

            foreach (ISectionModel section in original)
            {
                if (!target.Any(s => string.Equals(s.ModelID, section.ModelID)))
                    tmp_DeltaSections.Add(new SectionModelDelta(DeltaOperation.Remove, section));
            }

            IEnumerable<SectionModelDelta> deltaSections = tmp_DeltaSections;

            // Returning null instead of an empty Change delta is what lets GetDelta skip
            // meta-sections that did not change.
            if (deltaSections.Count() == 0)
                return null;
            else
                return new MetaSectionModelDelta(DeltaOperation.Change, original, deltaSections);
        }

        /// <summary>
        /// Lines are compared by ModelID alone, with no deeper diff. A line present on both sides
        /// produces nothing, even if its content differs.
        /// </summary>
        private SectionModelDelta getSectionDelta(ISectionModel original, ISectionModel target)
        {
            List<LigneModelDelta> tmp_LigneDeltas = new List<LigneModelDelta>();
            // This plays the same role as metaSection_precedent, one level down. For example, with
            // target lines A, B, C where only C is new, C's Add delta records B as its
            // predecessor.
            ILigneModel ligne_precedente = null;
            foreach (ILigneModel ligne in target)
            {
                if (!original.Any(l => string.Equals(l.ModelID, ligne.ModelID)))
                {
                    tmp_LigneDeltas.Add(new LigneModelDelta(DeltaOperation.Add, ligne, ligne_precedente));
                }
                ligne_precedente = ligne;
            }

            foreach (ILigneModel ligne in original)
            {
                if (!target.Any(l => string.Equals(l.ModelID, ligne.ModelID)))
                    tmp_LigneDeltas.Add(new LigneModelDelta(DeltaOperation.Remove, ligne));
            }

            IEnumerable<LigneModelDelta> ligneDeltas = tmp_LigneDeltas;

            if (ligneDeltas.Count() == 0)
                return null;
            else
                return new SectionModelDelta(DeltaOperation.Change, original, ligneDeltas);
        }
    }
}
