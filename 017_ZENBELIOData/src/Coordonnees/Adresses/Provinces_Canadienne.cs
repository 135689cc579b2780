/*
 * Canadian provinces and territories. No values are given, so each member's integer is its
 * position, with ALBERTA at 0, and reordering members changes stored integers.
 */
namespace ZENBELIO.Data.Coordonnees.Adresses
{
    public enum Provinces_Canadienne
    {
        ALBERTA,
        COLOMBIE_BRITANNIQUE,
        ILE_DU_PRINCE_EDOUARD,
        MANITOBA,
        NOUVEAU_BRUNSWICK,
        NOUVELLE_ECOSSE,
        NUNAVUT,
        ONTARIO,
        QUEBEC,
        SASKATCHEWAN,
        TERRE_NEUVE_ET_LABRADOR,
        TERRITOIRES_DU_NORD_OUEST,
        TERRITOIRE_DU_YUKON
    }
}
