/*
 * Import target that files each imported entry under a ligne. Every Import call creates a new
 * sous-ligne named after the description, creates one detail in it and gives that detail the same
 * description, so two imports produce two sous-lignes.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Import.Destinations
{
    public class LigneImportDestination 
        : IImportDestination
    {
        private ILigne _Ligne;
        public ILigne Ligne
        {
            get { return _Ligne; }
        }

        #region Implementation de IImportDestination

        public uint DestinationID
        {
            // The ligne's InstanceID, the same key ChiffrierIDSearcher uses in its ligne table.
            get { return _Ligne.InstanceID; }
        }

        public string Text
        {
            // The label is the ligne number, then " - ", then its libelle.
            get { return _Ligne.NoLigne + " - " + _Ligne.Libelle; }
        }
        
        public IDetail Import(string _Description, Montant _Debit, Montant _Credit)
        {
            var _Detail = _Ligne.CreateSousLigne(_Description).Details.CreateDetail();
            _Detail.Description = _Description;

            return _Detail;
        }

        #endregion

        public LigneImportDestination(ILigne _SousLigne)
        {
            _Ligne = _SousLigne;
        }
    }
}
