/*
 * Gives Provinces_Canadienne members French display labels through EnumDisplayNameProvider and
 * registers all of them in the constructor; IRegionControl exposes a property of this type.
 */
using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Controllers.Coordonnees
{
    public class ProvincesCanadienneProvider :
        EnumDisplayNameProvider<Provinces_Canadienne>
    {
        /// <summary>
        /// Unlike the US provider, which passes default(...), this one hands its base QUEBEC
        /// explicitly, so the starting value does not depend on how the enum is numbered.
        /// </summary>
        public ProvincesCanadienneProvider()
            : base(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.QUEBEC)
        {
            // Thirteen members get labels, the ten provinces and three territories; the labels
            // keep French accents and hyphens, for example ILE_DU_PRINCE_EDOUARD becomes
            // Île-du-Prince-Édouard.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.ALBERTA, "Alberta");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.COLOMBIE_BRITANNIQUE, "Colombie Britanique");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.ILE_DU_PRINCE_EDOUARD, "Île-du-Prince-Édouard");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.MANITOBA, "Manitoba");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.NOUVEAU_BRUNSWICK, "Nouveau Brunswick");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.NOUVELLE_ECOSSE, "Nouvelle Écosse");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.NUNAVUT, "Nunavut");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.ONTARIO, "Ontario");
            // QUEBEC is both the value passed to the base and a registered label, Québec, so the
            // starting value has a name.
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.QUEBEC, "Québec");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.SASKATCHEWAN, "Saskatchewan");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.TERRE_NEUVE_ET_LABRADOR, "Terre-Neuve-et-Labrador");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.TERRITOIRE_DU_YUKON, "Territoire du Yukon");
            SetName(ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.TERRITOIRES_DU_NORD_OUEST, "Territoires du Nord-Ouest");
        }
    }
}
