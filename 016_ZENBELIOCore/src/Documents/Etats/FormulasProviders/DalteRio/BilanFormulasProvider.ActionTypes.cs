/*
 * Classifies a share category by reading three boolean cells from its row in the
 * NC_Capital_Actions note and returning the type for the first flag that is set.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Dao;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.FormulasProviders;
using System;


namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public partial class BilanFormulasProvider 
    {

        /// <summary>
        /// The categorie text builds the row key "Main.Categorie {categorie}", so it must match the
        /// note's row naming.
        /// </summary>
        static CapitalActionTypes GetActionType(string categorie)
        {

            bool cap = Etat.GetCell(NoteTypes.NC_Capital_Actions, $"Main.Categorie {categorie}", "Capital-Action").GetValue<bool>();
            bool bil = Etat.GetCell(NoteTypes.NC_Capital_Actions, $"Main.Categorie {categorie}", "Bilan").GetValue<bool>();
            bool rac = Etat.GetCell(NoteTypes.NC_Capital_Actions, $"Main.Categorie {categorie}", "Rachetable").GetValue<bool>();

            // The flags are checked in priority order, so a row with both Capital-Action and
            // Rachetable set yields Capital_Action.
            if (cap)
            {
                return CapitalActionTypes.Capital_Action;
            }
            else if (bil)
            {
                return CapitalActionTypes.Decrite_Bilan;
            }
            else if (rac)
            {
                return CapitalActionTypes.Rachetables_Actions;
            }
            else
            {
                // Reached when none of the three flags is set.
                return CapitalActionTypes.Autres_Actions;
            }


        }


    }
}
