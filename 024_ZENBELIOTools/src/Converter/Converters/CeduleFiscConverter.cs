/*
 * Copies five amounts from an old Chiffrier.Immobilisation record onto the newer fiscal schedule
 * objects, either an ImmoFiscale or a DetailImmoFiscale. The two Fill overloads run the same five
 * guarded steps in the same order. Each step casts one old value to Montant and writes it to the
 * matching new property. It writes when the old record's NombreManuel flags mark that amount as
 * manual, or when the new value differs from the old one. Only the old record is read; only the
 * target is changed.
 */
using System;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Data.Types;
namespace ZENBELIO.Tools.Converter.Converters
{
    /// <summary>
    /// Stateless helper; its two overloads differ only in target type and access, so a change to
    /// one mapping step should be made in both.
    /// </summary>
    public static class CeduleFiscConverter
    {
        /// <summary>
        /// Transfère les données de l'ancienne class Immobilisation dans la nouvelle -> ImmoFiscale
        /// </summary>
        /// <param name="immo"></param>
        /// <param name="immoOld"></param>
        public static void Fill(ImmoFiscale immo, Chiffrier.Immobilisation immoOld)
        {
            // The bitwise AND keeps only the CoutSoldeAnP bit of NombreManuel, so the test holds
            // whatever other manual bits are set. For example, with CoutSoldeAnP and AmmDepense
            // both set, the AND still equals CoutSoldeAnP. In either branch CoutAnP ends equal to
            // the cast CoutSoldeAnP.
            if (((immoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.CoutSoldeAnP) == Chiffrier.Immobilisation.eNombreManuel.CoutSoldeAnP) ||
                immo.CoutAnP != (ZENBELIO.Data.Types.Montant)immoOld.CoutSoldeAnP)
                immo.CoutAnP = (ZENBELIO.Data.Types.Montant)immoOld.CoutSoldeAnP;
            //PFile2014 PAsERR00380 -> il faut md le coutdisposition manuel
            if (((immoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.CoutDispo)
                == Chiffrier.Immobilisation.eNombreManuel.CoutDispo ||
                immo.CoutDisposition != (ZENBELIO.Data.Types.Montant)immoOld.CoutDisposition))

                immo.CoutDisposition = (ZENBELIO.Data.Types.Montant)immoOld.CoutDisposition;

            // The old AmmCSoldeAnP feeds AmmSoldeAnP, and the guard tests the AmmSoldeAnP manual
            // bit.
            if (((immoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.AmmSoldeAnP) == Chiffrier.Immobilisation.eNombreManuel.AmmSoldeAnP) ||
                immo.AmmSoldeAnP != (ZENBELIO.Data.Types.Montant)immoOld.AmmCSoldeAnP)
                immo.AmmSoldeAnP = (ZENBELIO.Data.Types.Montant)immoOld.AmmCSoldeAnP;

            // The old AmmCDepense feeds AmmDepense under the AmmDepense manual bit.
            if (((immoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.AmmDepense) == Chiffrier.Immobilisation.eNombreManuel.AmmDepense ||
                immo.AmmDepense != (ZENBELIO.Data.Types.Montant)immoOld.AmmCDepense))
                immo.AmmDepense = (ZENBELIO.Data.Types.Montant)immoOld.AmmCDepense;

            // The new field's name differs from its source: AmmAjustement takes the old
            // AmmCDisposition, guarded by the AmmAjustement bit.
            if (((immoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.AmmAjustement) == Chiffrier.Immobilisation.eNombreManuel.AmmAjustement ||
                immo.AmmAjustement != (ZENBELIO.Data.Types.Montant)immoOld.AmmCDisposition))
                immo.AmmAjustement = (ZENBELIO.Data.Types.Montant)immoOld.AmmCDisposition;
        }

        /// <summary>
        /// PASERR00001, 
        /// On met à jour les montants des détail Immo cédule fiscal. En comparant les montants sauvegardé de la session en cours.
        /// Car l'ancienne class immobilisation contient tout.
        /// </summary>
        /// <param name="_DetailImmo"></param>
        /// <param name="_DetailImmoOld"></param>
        internal static void Fill(DetailImmoFiscale _DetailImmo, Chiffrier.Immobilisation _DetailImmoOld)
        {
            // Same rule as the ImmoFiscale overload, applied to a detail line; CoutAnP receives
            // CoutSoldeAnP when its manual bit is set or the values differ.
            if (((_DetailImmoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.CoutSoldeAnP) == Chiffrier.Immobilisation.eNombreManuel.CoutSoldeAnP) ||
                _DetailImmo.CoutAnP != (ZENBELIO.Data.Types.Montant)_DetailImmoOld.CoutSoldeAnP)
                _DetailImmo.CoutAnP = (ZENBELIO.Data.Types.Montant)_DetailImmoOld.CoutSoldeAnP;

            //PFile2014 PAsERR00380 -> il faut md le coutdisposition manuel
            if (((_DetailImmoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.CoutDispo)
                == Chiffrier.Immobilisation.eNombreManuel.CoutDispo ||
                _DetailImmo.CoutDisposition != (ZENBELIO.Data.Types.Montant)_DetailImmoOld.CoutDisposition))

                _DetailImmo.CoutDisposition = (ZENBELIO.Data.Types.Montant)_DetailImmoOld.CoutDisposition;

            // AmmSoldeAnP on the detail line is sourced from AmmCSoldeAnP.
            if (((_DetailImmoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.AmmSoldeAnP) == Chiffrier.Immobilisation.eNombreManuel.AmmSoldeAnP) ||
                _DetailImmo.AmmSoldeAnP != (ZENBELIO.Data.Types.Montant)_DetailImmoOld.AmmCSoldeAnP)
                _DetailImmo.AmmSoldeAnP = (ZENBELIO.Data.Types.Montant)_DetailImmoOld.AmmCSoldeAnP;

            // AmmDepense on the detail line is sourced from AmmCDepense.
            if (((_DetailImmoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.AmmDepense) == Chiffrier.Immobilisation.eNombreManuel.AmmDepense ||
                _DetailImmo.AmmDepense != (ZENBELIO.Data.Types.Montant)_DetailImmoOld.AmmCDepense))
                _DetailImmo.AmmDepense = (ZENBELIO.Data.Types.Montant)_DetailImmoOld.AmmCDepense;

            // As above, AmmCDisposition lands in AmmAjustement rather than in a field of matching
            // name.
            if (((_DetailImmoOld.NombreManuel & Chiffrier.Immobilisation.eNombreManuel.AmmAjustement) == Chiffrier.Immobilisation.eNombreManuel.AmmAjustement ||
                _DetailImmo.AmmAjustement != (ZENBELIO.Data.Types.Montant)_DetailImmoOld.AmmCDisposition))
                _DetailImmo.AmmAjustement = (ZENBELIO.Data.Types.Montant)_DetailImmoOld.AmmCDisposition;
        }
    }

}
