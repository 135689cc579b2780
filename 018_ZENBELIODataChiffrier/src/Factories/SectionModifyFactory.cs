/*
 * Applies ligne-level deltas from a SectionModelDelta to an existing section. Add creates the
 * ligne through ILigneFactory, and Remove detaches the ligne with the matching ModelID. Change is
 * not handled at this level and raises an ArgumentException.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Model.Delta;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public class SectionModifyFactory : ISectionModifyFactory
    {
        private readonly ILigneFactory ligneFactory;

        public SectionModifyFactory(ILigneFactory ligneFactory)
        {
            // The null test runs on the value just stored, so a missing ILigneFactory throws
            // ArgumentNullException.
            if ((this.ligneFactory = ligneFactory) == null)
            {
                throw new ArgumentNullException("ligneFactory");
            }
        }

        public ILigneFactory LigneFactory
        {
            get { return this.ligneFactory; }
        }

        public ISection Modify(IChiffrier chiffrier, ISection section, ITypeComptabiliteProvider _TypeComptabilite, SectionModelDelta _Model)
        {
            foreach (var ligneModelDelta in _Model)
            {
                switch (ligneModelDelta.Operation)
                {
                    case DeltaOperation.Add:
                        section.Add(ligneFactory.Create(chiffrier, section, _TypeComptabilite, ligneModelDelta.Ligne), findLigne(section, ligneModelDelta.PreviousLigne));
                        break;
                    case DeltaOperation.Remove:
                        section.Remove(findLigne(section, ligneModelDelta.Ligne));
                        break;
                    case DeltaOperation.Change:
                        // When this throws, deltas earlier in the sequence have already been
                        // applied to the section; nothing here undoes them.
                        throw new ArgumentException("Modification du chiffrier non supportée");
                }
            }

            return section;
        }

        private ILigne findLigne(ISection section, ILigneModel model)
        {
            if (model != null)
            {
                // Matches by ordinal ModelID; a null model or no match gives null.
                return section.FirstOrDefault(l => string.Equals(l.Model.ModelID, model.ModelID));
            }

            return null;
        }
    }
}
