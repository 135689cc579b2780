/*
 * Import target that adds each imported entry directly to an existing sous-ligne. Each Import call
 * creates one detail in that sous-ligne's details and copies the description onto it, so repeated
 * imports pile up in the same sous-ligne instead of creating new ones.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Import.Destinations
{
    public class SousLigneImportDestination 
        : IImportDestination
    {
        private ISousLigne _SousLigne;
        public ISousLigne SousLigne
        {
            get { return _SousLigne; }
        }

        #region Implementation de IImportDestination

        public uint DestinationID
        {
            get { return _SousLigne.InstanceID; }
        }

        public string Text
        {
            // The label is NoLigne, then " - ", then Libelle, built the same way as for a ligne
            // target.
            get { return _SousLigne.NoLigne + " - " + _SousLigne.Libelle; }
        }
        
        public IDetail Import(string _Description, Montant _Debit, Montant _Credit)
        {
            var _Detail = _SousLigne.Details.CreateDetail();
            _Detail.Description = _Description;

            return _Detail;
        }

        #endregion

        public SousLigneImportDestination(ISousLigne _SousLigne)
        {
            this._SousLigne = _SousLigne;
        }
    }
}
