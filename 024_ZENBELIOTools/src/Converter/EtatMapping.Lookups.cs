/*
 * Translates between documents, etat numbers and old row and cell positions. Contains and
 * getMapping search the per-etat list of RowCellID/OldCellID pairs in _RowCellMapping: each
 * RowCellID's ids are resolved through the supplied managers and compared with equals. getEtatId
 * and getEtat read etatMapping, whose NoEtat values may depend on the client. The two static
 * functions at the end have the same Func<Cell, object, object> shape as OldCellID._Converter.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using Chiffrier.Etats;
using System.Linq;
using System;

namespace ZENBELIO.Tools.Converter
{
    public partial class EtatMapping
    {
        /// <summary>
        /// Target position for a mapped cell. NoLigne takes the row argument and NoEtat the cell
        /// argument, with an optional converter for the value; the two-argument constructor leaves
        /// _Converter null.
        /// </summary>
        public struct OldCellID
        {
            public int NoLigne;
            public int NoEtat;
            public Func<Cell, object, object> _Converter;

            public OldCellID(int _RowID, int _CellID)
            {
                NoLigne = _RowID;
                NoEtat = _CellID;
                _Converter = null;
            }

            public OldCellID(int _RowID, int _CellID, Func<Cell, object, object> _Converter)
            {
                NoLigne  = _RowID;
                NoEtat   = _CellID;
                this._Converter = _Converter;
            }
        }

        /// <summary>
        /// Holds two delegates, so the row and cell ids are computed from the managers at each
        /// comparison rather than stored as fixed strings.
        /// </summary>
        public class RowCellID
        {
            Func<IChiffrierManager, string> _RowID;
            Func<IEntrepriseClientManager, string> _CellID;

            public RowCellID(Func<IChiffrierManager, string> _RowID, Func<IEntrepriseClientManager, string> _CellID)
            {
                this._RowID  = _RowID;
                this._CellID = _CellID;
            }

            public string RowId(IChiffrierManager _chiffrier) { return _RowID.Invoke(_chiffrier);}

            public string CellId(IEntrepriseClientManager _client) { return _CellID.Invoke(_client);}
        }

        public bool Contains(Document _Doc)
        {
            return etatMapping.ContainsKey(_Doc);
        }

        /// <summary>
        /// Returns false without scanning when the etat has no entry, so it can guard getMapping
        /// called with the same arguments.
        /// </summary>
        public bool Contains(int _etat, string rowId,string cellId, IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager) { return _RowCellMapping.ContainsKey(_etat) && _RowCellMapping[_etat].Any(kv => equals(kv.Key, rowId, cellId, entrepriseClientManager, chiffrierManager)); }

        public int getEtatId(Document _Doc, IEntrepriseClient _Client) { return etatMapping[_Doc].GetNoEtat(_Client); }

        /// <summary>
        /// Scans every pair and compares the number computed for this client. When nothing matches,
        /// FirstOrDefault yields a default pair and its default key is returned.
        /// </summary>
        public Document getEtat(int id, IEntrepriseClient _Client) { return etatMapping.FirstOrDefault(kv => kv.Value.GetNoEtat(_Client) == id).Key; }

        public OldCellID getMapping(int _etat, string rowId,string cellId, IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager)
        {
            // Unlike Contains, there is no guard here: First throws InvalidOperationException when
            // no pair matches, so check Contains first.
            return _RowCellMapping[_etat].First(kv => equals(kv.Key, rowId, cellId, entrepriseClientManager, chiffrierManager)).Value;
        }

        static bool equals(RowCellID rowCellId, string rowId, string cellId, IEntrepriseClientManager entrepriseClientManager, IChiffrierManager chiffrierManager)
        {
            // string.Equals is ordinal and case-sensitive, and it treats two nulls as equal.
            return string.Equals(rowCellId.RowId(chiffrierManager), rowId) && string.Equals(rowCellId.CellId(entrepriseClientManager), cellId);
        }

        /// <summary>
        /// Lets a mapping entry hold either a fixed etat number or a per-client function. The int
        /// conversion wraps the constant in a lambda that ignores the client.
        /// </summary>
        struct NoEtat
        {
            readonly Func<IEntrepriseClient, int> getNoEtat;

            public static implicit operator NoEtat(int noEtat)
            {
                return new NoEtat(e => noEtat);
            }

            public static implicit operator NoEtat(Func<IEntrepriseClient,int> getNoEtat)
            {
                return new NoEtat(getNoEtat);
            }

            public static implicit operator Func<IEntrepriseClient,int>(NoEtat noEtat)
            {
                return noEtat.getNoEtat;
            }

            public NoEtat(Func<IEntrepriseClient, int> getNoEtat)
            {
                this.getNoEtat = getNoEtat;
            }

            public int GetNoEtat(IEntrepriseClient _Client) { return getNoEtat.Invoke(_Client); }
        }

        /// <summary>
        /// Returns true only for the pairs Capital-Action/0, Bilan/1 and Autres/2. For example,
        /// cell Bilan gives true with 1.0 and false with 0.0. obj must be a boxed double or the
        /// cast throws.
        /// </summary>
        static Func<Cell, object, object> _CapAction_Converter_Fct = (cell, obj) => cell.Id == "Capital-Action" && ((double)obj) == 0 ? true : (cell.Id == "Bilan" && ((double)obj) == 1 ? true : (cell.Id == "Autres" && ((double)obj) == 2 ? true : false));

        /// <summary>
        /// Strips a leading numeric prefix that ends at the first dot: "12. Titre" becomes "Titre",
        /// while "A. Titre" is returned trimmed but otherwise unchanged.
        /// </summary>
        static Func<Cell, object, object> _Note_Titre_Converter_Fct = (cell, obj) => {
            string str = obj.ToString().Trim();

            int index = str.IndexOf(".");

            // Only digits and spaces may come before the dot. With no dot, index is -1, the loop
            // is skipped and the Substring below returns the whole trimmed string.
            for (int i = 0; i < index; i++)
            {
                var c = str[i];
                if (!char.IsDigit(c) && c != ' ') return str;
            }
            return str.Substring(index+1, str.Length-(index+1)).Trim();
        };
    }
}
