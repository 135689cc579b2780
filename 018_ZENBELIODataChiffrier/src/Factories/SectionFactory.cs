/*
 * Builds a Section from a section model and fills it with one line per LigneModel it contains, in
 * model order, each made by the injected ILigneFactory with the new section as parent.
 */
using ZENBELIO.Data.Chiffrier.Model;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public class SectionFactory : ISectionFactory
    {
        private ILigneFactory _LigneFactory;
        public ILigneFactory LigneFactory
        {
            get { return _LigneFactory; }
        }

        public ISection Create(IChiffrier chiffrier, IMetaSection metaSection, Entreprises.Clients.Mandats.ITypeComptabiliteProvider _TypeComptabilite, ISectionModel _Model)
        {
            Section section = new Section(metaSection, _Model);

            // The section is passed in before it is complete, so each line is built against a
            // section that holds only the lines created before it.
            foreach(LigneModel ligneModel in _Model)
            {
                section.Add(LigneFactory.Create(chiffrier, section, _TypeComptabilite, ligneModel));
            }

            return section;
        }

        public SectionFactory(ILigneFactory _LigneFactory)
        {
            this._LigneFactory = _LigneFactory;
        }
    }
}
