/*
 * Applies a ChiffrierModelDelta to an existing chiffrier in place. Each meta-section delta either
 * adds a meta section, removes one, or is handed to IMetaSectionModifyFactory, which descends the
 * same way into sections. Existing meta sections are found by ModelID in the live chiffrier.
 * Deltas are therefore applied strictly in sequence, and a later delta can refer to a meta section
 * added by an earlier one.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Model.Delta;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public class ChiffrierModifyFactory : IChiffrierModifyFactory
    {
        private readonly IMetaSectionFactory metaSectionFactory;

        private readonly IMetaSectionModifyFactory metaSectionModifyFactory;

        public ChiffrierModifyFactory(IMetaSectionFactory metaSectionFactory, IMetaSectionModifyFactory metaSectionModifyFactory)
        {
            // The field is assigned inside the condition, so a null argument throws
            // ArgumentNullException naming the parameter.
            if ((this.metaSectionFactory = metaSectionFactory) == null)
            {
                throw new ArgumentNullException("metaSectionFactory");
            }

            if ((this.metaSectionModifyFactory = metaSectionModifyFactory) == null)
            {
                throw new ArgumentNullException("metaSectionModifyFactory");
            }
        }

        public IMetaSectionFactory MetaSectionFactory
        {
            get { return this.metaSectionFactory; }
        }

        public IMetaSectionModifyFactory MetaSectionModifyFactory
        {
            get { return this.metaSectionModifyFactory; }
        }

        public IChiffrier Modify(ITypeComptabiliteProvider _TypeComptabilite, IChiffrier chiffrier, ChiffrierModelDelta _ModelDelta)
        {
            // The update handle is held across every delta and is disposed when the using block
            // ends, including when a delta throws.
            using (chiffrier.GetUpdateHandle())
            {
                foreach (var metaSectionModelDelta in _ModelDelta)
                {
                    // Operation values other than Add, Remove and Change fall through the switch
                    // and change nothing.
                    switch (metaSectionModelDelta.Operation)
                    {
                        case DeltaOperation.Add:
                            // The new meta section is passed to Add together with the existing one
                            // whose ModelID matches PreviousMetaSection, or null when none is
                            // given or none matches.
                            chiffrier.Add(this.metaSectionFactory.Create(chiffrier, _TypeComptabilite, metaSectionModelDelta.MetaSection), this.findMetaSection(chiffrier, metaSectionModelDelta.PreviousMetaSection));
                            break;
                        case DeltaOperation.Remove:
                            chiffrier.Remove(this.findMetaSection(chiffrier, metaSectionModelDelta.MetaSection));
                            break;
                        case DeltaOperation.Change:
                            this.metaSectionModifyFactory.Modify(chiffrier, this.findMetaSection(chiffrier, metaSectionModelDelta.MetaSection), _TypeComptabilite, metaSectionModelDelta);
                            break;
                    }
                }
            }

            return chiffrier;
        }

        private IMetaSection findMetaSection(IChiffrier chiffrier, IMetaSectionModel model)
        {
            if (model != null)
            {
                // string.Equals compares ordinally; if several meta sections share a ModelID, the
                // first one enumerated wins.
                return chiffrier.FirstOrDefault(m => string.Equals(m.Model.ModelID, model.ModelID));
            }

            return null;
        }
    }
}
