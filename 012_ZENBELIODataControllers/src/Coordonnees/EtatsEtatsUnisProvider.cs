using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Controllers.Coordonnees
{
    /// <summary>
    /// Maps each value of Etats_EtatsUnis to the text shown to the user; members not passed to
    /// SetName here get no name from this constructor.
    /// </summary>
    public class EtatsEtatsUnisProvider : 
        EnumDisplayNameProvider<Etats_EtatsUnis>
    {
        /// <summary>
        /// The base receives default(Etats_EtatsUnis), the enum member whose underlying value is
        /// zero, rather than a named state.
        /// </summary>
        public EtatsEtatsUnisProvider() 
            : base(default(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis))
        {
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Alabama, "Alabama");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Alaska, "Alaska");
            // The enum also holds territories and freely associated states, so the list is wider
            // than the fifty states; each of them needs its own SetName call.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.American_Samoa, "American Samoa");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Arizona, "Arizona");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Arkansas, "Arkansas");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.California, "California");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Colorado, "Colorado");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Connecticut, "Connecticut");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Delaware, "Delaware");			
            // The enum member names use underscores, so each display name is spelled out by hand
            // instead of being derived from the member name.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.District_of_Columbia, "District of Columbia");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Federated_States_of_Micronesia, "Federated States of Micronesia");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Florida, "Florida");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Georgia, "Georgia");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Guam, "Guam");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Hawaii, "Hawaii");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Idaho, "Idaho");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Illinois, "Illinois");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Indiana, "Indiana");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Iowa, "Iowa");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Kansas, "Kansas");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Kentucky, "Kentucky");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Louisiana, "Louisiana");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Maine, "Maine");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Marshall_Islands, "Marshall Islands");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Maryland, "Maryland");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Massachusetts, "Massachusetts");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Michigan, "Michigan");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Minnesota, "Minnesota");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Mississippi, "Mississippi");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Missouri, "Missouri");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Montana, "Montana");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Nebraska, "Nebraska");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Nevada, "Nevada");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.New_Hampshire, "New Hampshire");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.New_Jersey, "New Jersey");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.New_Mexico, "New Mexico");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.New_York, "New York");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.North_Carolina, "North Carolina");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.North_Dakota, "North Dakota");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Northern_Mariana_Islands, "Northern Mariana Islands");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Ohio, "Ohio");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Oklahoma, "Oklahoma");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Oregon, "Oregon");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Palau, "Palau");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Pennsylvania, "Pennsylvania");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Puerto_Rico, "Puerto Rico");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Rhode_Island, "Rhode Island");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.South_Carolina, "South Carolina");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.South_Dakota, "South Dakota");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Tennessee, "Tennessee");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Texas, "Texas");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Utah, "Utah");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Vermont, "Vermont");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Virgin_Islands, "Virgin Islands");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Virginia, "Virginia");			
            // When a member is added to Etats_EtatsUnis, a matching SetName line must be added
            // here or it will have no display name.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Washington, "Washington");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.West_Virginia, "West Virginia");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Wisconsin, "Wisconsin");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.Wyoming, "Wyoming");						
        }
    }
}
