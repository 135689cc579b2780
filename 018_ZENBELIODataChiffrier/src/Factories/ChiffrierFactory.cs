/*
 * Builds a complete Chiffrier from a ChiffrierModel. The chiffrier is created first, with
 * visibility options derived from the accounting-type provider and the client. The injected
 * IMetaSectionFactory then turns each meta-section model into a live meta section, passing the new
 * chiffrier as its owner.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public class ChiffrierFactory : IChiffrierFactory
    {
        private IMetaSectionFactory _MetaSectionFactory;

        public IMetaSectionFactory MetaSectionFactory
        {
            get { return _MetaSectionFactory; }
        }

        public Chiffrier Create(ITypeComptabiliteProvider _TypeComptabilite, ChiffrierModel _Model, IEntrepriseClient entrepriseClient)
        {
            var visibilityOptions = new ChiffrierVisibilityOptions(_TypeComptabilite, entrepriseClient);
            var result = new Chiffrier(_TypeComptabilite, visibilityOptions);
            var metaSections = new List<IMetaSection>();
            // Meta sections are built in model order and attached with a single AddRange once all
            // of them exist.
            foreach (var item in _Model)
            {
                metaSections.Add(this.MetaSectionFactory.Create(result, _TypeComptabilite, item));
            }

            result.AddRange(metaSections);

            return result;
        }

        public ChiffrierFactory(IMetaSectionFactory _MetaSectionFactory)
        {
            this._MetaSectionFactory = _MetaSectionFactory;
        }
    }
}
