/*
 * Display switches for a chiffrier, all set to true when it is built. TypeComptabilite is read
 * from the provider on every access. AfficheTEDF combines its stored setting with the client's
 * nature of activity, so it reads true only when it is set and the client is agricultural.
 */
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier
{
    public class ChiffrierVisibilityOptions
    {
        private bool _afficheTEDF;
        private readonly ITypeComptabiliteProvider _typeComptablilite;
        private readonly IEntrepriseClient _entrepriseClient;
        public TypeComptabilite TypeComptabilite { get { return _typeComptablilite.TypeComptabilite; } }

        public bool AfficherLignesVides { get; set; }
        public bool AfficheCodeGL { get; set; }
        public bool AfficheIGRF { get; set; }

        /// <summary>
        /// Valeur du parametre dans le chiffrier.  Il est accessible directement ici.
        /// </summary>
        public bool AfficheTEDF
        {
            // For example, if this is set to true for a client that is not Agricole, it still
            // reads false. The stored value is kept, so it reads true again once NatureActivites
            // is Agricole.
            get { return _afficheTEDF && _entrepriseClient.NatureActivites == NatureActivites.Agricole; }
            set { _afficheTEDF = value; }
        }

        public bool AfficheComparatif { get; set; }
        public bool AfficherDetails { get; set; }
        public bool AfficherComparatif { get; set; }

        /// <summary>
        /// Neither dependency is null-checked, and the TypeComptabilite and AfficheTEDF getters
        /// dereference them on each read.
        /// </summary>
        internal ChiffrierVisibilityOptions(ITypeComptabiliteProvider typeComptablilite, IEntrepriseClient entrepriseClient)
        {
            _typeComptablilite = typeComptablilite;
            _entrepriseClient = entrepriseClient;
            AfficherLignesVides = true;
            AfficheCodeGL = true;
            AfficheIGRF = true;
            AfficheTEDF = true;
            AfficheComparatif = true;
            AfficherDetails = true;
            AfficherComparatif = true;
        }
    }
}
