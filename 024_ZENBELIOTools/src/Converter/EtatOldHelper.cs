/*
 * Extension methods on Client.Client that read old-format etat data from
 * client.chiffrier.flux.Items, where a row is identified by its NoEtat and NoLigneFlux.
 * IsCellManuel and GetCellValue share the column numbering 0 to 6, picking either a bit of
 * CalculManuel or the matching value field. GetCheckBoxState reads a separate bit, and Contains
 * only tests that the row exists. When several items share the same pair, FindIndex returns the
 * first.
 */
using System;
using Chiffrier.Etats;
using Chiffrier.Flux;

namespace ZENBELIO.Tools.Converter
{
    public static class EtatOldHelper
    {
        public static bool IsCellManuel(this Client.Client client, int noetat, int noligne, int nocol)
        {
            bool retVal = false;
            // A missing row (index -1) skips the switch and leaves the result false, as does any
            // column number outside 0 to 6.
            int index = client.chiffrier.flux.Items.FindIndex(obj => obj.NoEtat == noetat && obj.NoLigneFlux == noligne);

            if (index != -1)
            {
                // Each column has its own bit in CalculManuel. For example, a value of 33 (1 + 32)
                // marks Description and Col5 as manual and the other columns as not manual.
                switch (nocol)
                {
                    case 0: // Description
                        if (((int)client.chiffrier.flux.Items[index].CalculManuel & 1) == 1) retVal = true;
                        break;
                    case 1: // Col5
                        if (((int)client.chiffrier.flux.Items[index].CalculManuel & 32) == 32) retVal = true;
                        break;
                    case 2: // Col6
                        if (((int)client.chiffrier.flux.Items[index].CalculManuel & 64) == 64) retVal = true;
                        break;
                    case 3: // Col3
                        if (((int)client.chiffrier.flux.Items[index].CalculManuel & 8) == 8) retVal = true;
                        break;
                    case 4: // Col4
                        if (((int)client.chiffrier.flux.Items[index].CalculManuel & 16) == 16) retVal = true;
                        break;
                    case 5: // Courante
                        if (((int)client.chiffrier.flux.Items[index].CalculManuel & 2) == 2) retVal = true;
                        break;
                    case 6: // Precedente
                        if (((int)client.chiffrier.flux.Items[index].CalculManuel & 4) == 4) retVal = true;
                        break;
                }

            }

            return retVal;
        }

        public static object GetCellValue(this Client.Client client, int noetat, int noligne, int nocol)
        {
            // Returns null for a missing row but a fixed double for an unknown column, so callers
            // can tell the two cases apart.
            int index = client.chiffrier.flux.Items.FindIndex(obj => obj.NoEtat == noetat && obj.NoLigneFlux == noligne);

            if (index != -1)
            {
                switch (nocol)
                {
                    case 0: // Description
                        return client.chiffrier.flux.Items[index].Description;
                    case 1: // Col5
                        return client.chiffrier.flux.Items[index].Col5;
                    case 2: // Col6
                        return client.chiffrier.flux.Items[index].Col6;
                    case 3: // Col3
                        return client.chiffrier.flux.Items[index].Col3;
                    case 4: // Col4
                        return client.chiffrier.flux.Items[index].Col4;
                    case 5: // Courante
                        return client.chiffrier.flux.Items[index].AnneeCourante;
                    case 6: // Precedente
                        return client.chiffrier.flux.Items[index].AnneePrecedente;
                    default:
                        return -1.9999999999e+10;
                }

            }

            return null;
        }

        public static bool GetCheckBoxState(this Client.Client client, int noetat, int noligne)
        {
            // Goes through flux.GetItem rather than FindIndex, and a null item yields false.
            Chiffrier.Flux.Item fluxItem = client.chiffrier.flux.GetItem(noetat, noligne);

            // Bit 128 lies above the seven column bits tested by IsCellManuel, so the checkbox
            // state is independent of them.
            if (fluxItem != null && ((int)fluxItem.CalculManuel & 128) == 128) return true;
            return false;
        }

        public static bool Contains(this Client.Client client, int noetat, int noligne)
        {
            int index = client.chiffrier.flux.Items.FindIndex(obj => obj.NoEtat == noetat && obj.NoLigneFlux == noligne);

            return !(index == -1);
        }
    }
}
