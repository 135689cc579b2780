/*
 * Fills in the parameters of database commands for chiffrier lines and sub-lines. Amounts, labels
 * and IGRF/TEDF numbers are written only when the matching Is...Manual check holds; otherwise
 * DBNull.Value is stored for them. buildSousLigneCommand first adds the line-level parameters
 * through buildLigneChiffrierCommand, then adds the sub-line's own identifiers, default values and
 * details. A connection reset event is handled by calling Reset.
 */
using System;
using Commons;
using Commons.Logging;
using Commons.Serialization;
using Commons.Serialization.Database;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Dao.Convertion;
using ZENBELIO.Data.Types;


namespace ZENBELIO.Data.Dao.Chiffrier
{
    public partial class ChiffrierDao : IChiffrierDao
    {
        private void buildSousLigneCommand(ISousLigne sousLigne, DbCommandCreator command)
        {
            // withLabel is false because the sub-line adds its own @libelle below with a different
            // rule; adding it in both places would give the command a duplicate parameter.
            this.buildLigneChiffrierCommand(sousLigne, command, false);
            
            command
                .AddParameter("@id", this.sousLigneIdRepository[sousLigne])
                .AddParameter("@instanceID", sousLigne.InstanceID)
                .AddParameter("@libelle", sousLigne.IsUserSousLigne() || sousLigne.IsLibelleManual() ? (object)sousLigne.Libelle : DBNull.Value)
                .AddParameter("@noSousLigne", string.IsNullOrEmpty(sousLigne.NoSousLigne) ? DBNull.Value as object : sousLigne.NoSousLigne)
                .AddParameter("@useBVDebitDefault", sousLigne.UseBVDebitDefault)
                .AddParameter("@useBVCreditDefault", sousLigne.UseBVCreditDefault)
                .AddParameter("@bVDebitDefault", sousLigne.BVDebitDefault.HasValue ? sousLigne.BVDebitDefault.Value.ToDbType() : DBNull.Value)
                .AddParameter("@bVCreditDefault", sousLigne.BVCreditDefault.HasValue ? sousLigne.BVCreditDefault.Value.ToDbType() : DBNull.Value)
                .AddParameter("@useComparatifDebitDefault", sousLigne.UseComparatifDebitDefault)
                .AddParameter("@useComparatifCreditDefault", sousLigne.UseComparatifCreditDefault)
                .AddParameter("@comparatifDebitDefault", sousLigne.ComparatifDebitDefault.HasValue ? sousLigne.ComparatifDebitDefault.Value.ToDbType() : DBNull.Value)
                .AddParameter("@comparatifCreditDefault", sousLigne.ComparatifCreditDefault.HasValue ? sousLigne.ComparatifCreditDefault.Value.ToDbType() : DBNull.Value)
                .AddParameter("@TauxImmo", sousLigne.Details is DetailsImmo ? (object)((DetailsImmo)sousLigne.Details).Taux.ToString() : DBNull.Value)
                .AddParameter("@noIGRF", sousLigne.IsNoIGRFManual() ? (object)sousLigne.NoIGRF : DBNull.Value)
                .AddParameter("@noTEDF", sousLigne.IsNoTEDFManual() ? (object)sousLigne.NoTEDF : DBNull.Value);
        }

        private void buildLigneChiffrierCommand(ILigneChiffrier ligne, DbCommandCreator command, bool withLabel)
        {
            command
                .AddParameter("@noLigne", ligne.NoLigne)
                .AddParameter("@balanceVerificationCredit", ligne.IsBalanceVerificationCreditManual() ? ligne.BalanceVerificationCredit.ToDbType() : DBNull.Value)
                .AddParameter("@balanceVerificationDebit", ligne.IsBalanceVerificationDebitManual() ? ligne.BalanceVerificationDebit.ToDbType() : DBNull.Value)
                .AddParameter("@operationCredit", ligne.IsOperationCreditManual() ? ligne.OperationCredit.ToDbType() : DBNull.Value)
                .AddParameter("@operationDebit", ligne.IsOperationDebitManual() ? ligne.OperationDebit.ToDbType() : DBNull.Value)
                .AddParameter("@comparatifDebit", ligne.IsComparatifDebitManual() ? ligne.ComparatifDebit.ToDbType() : DBNull.Value)
                .AddParameter("@comparatifCredit", ligne.IsComparatifCreditManual() ? ligne.ComparatifCredit.ToDbType() : DBNull.Value);

            if (withLabel)
            {
                command.AddParameter("@libelle", ligne.IsLibelleManual() ? (object)ligne.Libelle : DBNull.Value);
            }
        }

        private bool mustSaveLigne(ILigneChiffrier ligne)
        {
            return true;
        }

        private enum LigneEcritureTarget { Ligne, SousLigne, Detail }

        #region Evenements
        /// <summary>
        /// Handles the connection reset event by calling Reset on this DAO.
        /// </summary>
        private void deleteResults(object sender, ConnectionResetEventArgs e)
        {
            this.Reset();
        }
        #endregion
    }
}
