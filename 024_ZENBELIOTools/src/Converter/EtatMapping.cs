/*
 * Builds a lookup from new row and cell identifiers to old cell positions, each with an optional
 * value converter. Each RowCellID holds two delegates that are resolved later against a chiffrier
 * manager and a client manager. The constructor stores the associate DAO before calling
 * Initialize, because the delegates from AssocieID read it whenever they run.
 */
using Commons.Serialization.DAO;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Tools.Converter
{
    public partial class EtatMapping
    {
        private Dictionary<Document, NoEtat> etatMapping;

        private Dictionary<int, Dictionary<RowCellID, OldCellID>> _RowCellMapping;

        private IAssocieDao _AssociesDao { get; }

        /// <summary>
        /// Fixed strings are wrapped in lambdas that ignore their manager argument, so every
        /// overload produces the same delegate-based RowCellID.
        /// </summary>
        private static RowCellID ID(string rowId, string cellId)
        {
            return new RowCellID(c => rowId, c => cellId);
        }
        private static RowCellID ID(Func<IChiffrierManager, string> rowId, string cellId)
        {
            return new RowCellID(rowId, c => cellId);
        }
        private static RowCellID ID(string rowId, Func<IEntrepriseClientManager, string> cellId)
        {
            return new RowCellID(c => rowId, cellId);
        }
        private static RowCellID ID(Func<IChiffrierManager, string> rowId, Func<IEntrepriseClientManager, string> cellId)
        {
            return new RowCellID(rowId, cellId);
        }
        private static OldCellID ID(int rowId, int cellId, Func<Cell, object, object> _Converter)
        {
            return new OldCellID(rowId, cellId, _Converter);
        }
        private static OldCellID ID(int rowId, int cellId)
        {
            return new OldCellID(rowId, cellId);
        }


        internal EtatMapping(IAssocieDao _AssociesDao)
        {
            this._AssociesDao = _AssociesDao;
            Initialize();
        }

        private Func<IChiffrierManager, string> SousLigneRowId(string rowId, string chiffrierLigneId, string sousLigneOriginalLabel)
        {
            // The result is rowId, a dash, then the first sub-line whose label matches
            // sousLigneOriginalLabel trimmed and case-insensitively, using the model label when
            // there is one. With no match, FirstOrDefault gives null and "A" becomes "A-".
            return c => $"{rowId}-{new ListeLignes(chiffrierLigneId).GetMatchingLignes(c.Chiffrier).SelectMany(l => l.SousLignes).FirstOrDefault(sl => string.Equals((sl.HasModel && sl.Model != null) ? sl.Model.Libelle.Trim() : sl.Libelle.Trim(), sousLigneOriginalLabel.Trim(), StringComparison.InvariantCultureIgnoreCase))}";
        }

        private Func<IEntrepriseClientManager, string> AssocieID(int _associeindex)
        {
            // The index is zero-based and counts only owners that are IAssocie. An index past the
            // end passes null to GetId.
            return c => $"Associe-{_AssociesDao.GetId(c.EntrepriseClient.Proprietaires.GetProprietaires().OfType<IAssocie>().ElementAtOrDefault(_associeindex))}";
        }
    }
}
