/*
 * Supplies display names for Etats_EtatsUnis values by building on EnumDisplayNameProvider. The
 * constructor gives the base a starting value and then registers one English label per listed enum
 * member through SetName. The mapping is filled once, at construction, and nothing else in this
 * class changes it. IRegionControl exposes a property of this type, so a region control can take
 * its US labels from an instance. Besides the states, the list labels District of Columbia and
 * several territories and freely associated areas, because the enum has members for them.
 */
using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Controllers.Coordonnees
{
    public class EtatsEtatsUnisProvider : 
        EnumDisplayNameProvider<Etats_EtatsUnis>
    {
        /// <summary>
        /// default(Etats_EtatsUnis) is the value whose underlying number is zero. C# yields it even
        /// when no member is declared as zero, so which state it means depends on the enum's
        /// declaration and not on the order of this list.
        /// </summary>
        public EtatsEtatsUnisProvider() 
            : base(default(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis))
        {
            // Each call pairs one enum member with the text shown for it. A member that is not
            // registered here gets no label from this constructor, so a member added to
            // Etats_EtatsUnis also needs its own SetName line to be labelled by this class.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.ALABAMA, "Alabama");
            // Labels use normal capitalisation and spaces instead of the upper-case member names,
            // for example NEW_HAMPSHIRE is shown as New Hampshire.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.ALASKA, "Alaska");
            // American Samoa, like Guam, Puerto Rico, the Northern Mariana Islands and the Virgin
            // Islands further down, is a territory rather than a state, yet it sits in the same
            // sequence as the states.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.AMERICAN_SAMOA, "American Samoa");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.ARIZONA, "Arizona");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.ARKANSAS, "Arkansas");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.CALIFORNIA, "California");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.COLORADO, "Colorado");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.CONNECTICUT, "Connecticut");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.DELAWARE, "Delaware");			
            // District of Columbia has its own member and label, separate from the states.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.DISTRICT_OF_COLUMBIA, "District of Columbia");			
            // Federated States of Micronesia, and later the Marshall Islands and Palau, are
            // labelled too, so the provider covers more than the fifty states.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.FEDERATED_STATES_OF_MICRONESIA, "Federated States of Micronesia");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.FLORIDA, "Florida");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.GEORGIA, "Georgia");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.GUAM, "Guam");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.HAWAII, "Hawaii");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.IDAHO, "Idaho");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.ILLINOIS, "Illinois");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.INDIANA, "Indiana");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.IOWA, "Iowa");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.KANSAS, "Kansas");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.KENTUCKY, "Kentucky");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.LOUISIANA, "Louisiana");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.MAINE, "Maine");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.MARSHALL_ISLANDS, "Marshall Islands");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.MARYLAND, "Maryland");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.MASSACHUSETTS, "Massachusetts");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.MICHIGAN, "Michigan");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.MINNESOTA, "Minnesota");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.MISSISSIPPI, "Mississippi");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.MISSOURI, "Missouri");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.MONTANA, "Montana");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.NEBRASKA, "Nebraska");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.NEVADA, "Nevada");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.NEW_HAMPSHIRE, "New Hampshire");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.NEW_JERSEY, "New Jersey");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.NEW_MEXICO, "New Mexico");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.NEW_YORK, "New York");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.NORTH_CAROLINA, "North Carolina");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.NORTH_DAKOTA, "North Dakota");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.NORTHERN_MARIANA_ISLANDS, "Northern Mariana Islands");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.OHIO, "Ohio");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.OKLAHOMA, "Oklahoma");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.OREGON, "Oregon");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.PALAU, "Palau");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.PENNSYLVANIA, "Pennsylvania");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.PUERTO_RICO, "Puerto Rico");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.RHODE_ISLAND, "Rhode Island");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.SOUTH_CAROLINA, "South Carolina");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.SOUTH_DAKOTA, "South Dakota");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.TENNESSEE, "Tennessee");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.TEXAS, "Texas");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.UTAH, "Utah");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.VERMONT, "Vermont");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.VIRGIN_ISLANDS, "Virgin Islands");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.VIRGINIA, "Virginia");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.WASHINGTON, "Washington");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.WEST_VIRGINIA, "West Virginia");			
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.WISCONSIN, "Wisconsin");			
            // Last of fifty-nine SetName calls, each for a different member; after this the
            // constructor returns and the class does not touch the names again.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Etats_EtatsUnis.WYOMING, "Wyoming");						
        }
    }
}
