using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Controllers.Coordonnees
{
    /// <summary>
    /// Maps each value of Provinces_Canadienne to its French display name, hyphens and accents
    /// included.
    /// </summary>
    public class ProvincesCanadienneProvider :
        EnumDisplayNameProvider<Provinces_Canadienne>
    {
        /// <summary>
        /// Québec is passed to the base explicitly, so the starting value here is a named province
        /// and not the zero value of the enum.
        /// </summary>
        public ProvincesCanadienneProvider()
            : base(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Québec)
        {
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Alberta, "Alberta");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Colombie_Britanique, "Colombie Britanique");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Île_du_Prince_Édouard, "Île-du-Prince-Édouard");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Manitoba, "Manitoba");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Nouveau_Brunswick, "Nouveau Brunswick");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Nouvelle_Écosse, "Nouvelle Écosse");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Nunavut, "Nunavut");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Ontario, "Ontario");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Québec, "Québec");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Saskatchewan, "Saskatchewan");
            // Some display names use hyphens where the member names use underscores, so names
            // cannot be rebuilt by replacing underscores with spaces.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Terre_Neuve_et_Labrador, "Terre-Neuve-et-Labrador");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Territoire_du_Yukon, "Territoire du Yukon");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.Territoires_du_Nord_Ouest, "Territoires du Nord-Ouest");
        }
    }
}
