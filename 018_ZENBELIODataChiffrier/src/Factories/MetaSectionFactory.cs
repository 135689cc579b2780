/*
 * Builds one live MetaSection from an IMetaSectionModel and copies its Titre. It then creates each
 * child section through the injected ISectionFactory, in model order, passing both the chiffrier
 * and the new meta section as owners.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public class MetaSectionFactory : IMetaSectionFactory

    {
        private ISectionFactory _SectionFactory;

        public ISectionFactory SectionFactory { get { return _SectionFactory; } }

        public IMetaSection Create(IChiffrier chiffrier, ITypeComptabiliteProvider _TypeComptabilite,
            IMetaSectionModel _Model)
        {
            var metaSection = new MetaSection(chiffrier, _Model) { Titre = _Model.Titre };

            foreach (var item in _Model)
            {
                metaSection.Add(_SectionFactory.Create(chiffrier, metaSection, _TypeComptabilite, item));
            }

            return metaSection;
        }

        public MetaSectionFactory(ISectionFactory _SectionFactory)
        {
            this._SectionFactory = _SectionFactory;
        }
    }
}
