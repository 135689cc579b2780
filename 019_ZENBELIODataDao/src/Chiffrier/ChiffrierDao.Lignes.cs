/*
 * Saves and loads a chiffrier's sections, lines (lignes), sub-lines (sous-lignes) and accounting
 * entries (écritures) in a SQL Server CE database. The save methods open a table directly as an
 * updatable result set and insert one reused record per item, writing a value only when it was
 * entered by hand and DBNull otherwise. The load methods do the reverse: they read named columns
 * and assign a property only when the column is not DBNull, so values left as DBNull keep whatever
 * the object computes on its own. The id repositories map each line, sub-line, detail and entry to
 * a Guid, and that shared state ties saves, loads and entry targets together. Logs are stored
 * through _LogDAO and keyed by each object's InstanceID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;

using Commons;
using Commons.Serialization;
using Commons.Serialization.Database;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Chiffrier.Regularisations.Automatique;
using ZENBELIO.Data.Dao.Convertion;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Dao.Chiffrier {
    public partial class ChiffrierDao : IChiffrierDao {
        #region Save

        private void saveSections(IEnumerable<ISection> sections) {
            if(sections == null)
                return;
            // TableDirect opens the table by name instead of running SQL, and the Updatable option
            // is what lets resultSet.Insert add rows.
            using(DbCommandCreator command = databaseManagerProvider.CreateCommand(TABLE_SECTION, CommandType.TableDirect)) {
                using(ResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Updatable)) {
                    // One record is created and reused: each pass overwrites both columns before
                    // Insert, so no value from an earlier section carries over.
                    UpdatableRecord record = resultSet.CreateRecord();
                    // Holding the collection's monitor while enumerating keeps other code that
                    // locks the same object from changing it mid-loop.
                    lock(sections) {
                        foreach(ISection section in sections) {
                            // Sections with a computed title get no row, so after a load they keep
                            // their computed title.
                            if(section.IsTitreManual()) {
                                record.SetString(0, section.NoSection);
                                record.SetString(1, section.Titre);
                                resultSet.Insert(record);
                            }
                        }
                    }
                    resultSet.Close();
                }
            }
        }

        /// <summary>
        /// Inserts a row into TABLE_LIGNE for each line that mustSaveLigne accepts and saves that
        /// line's log; lines it rejects get neither a row nor a log.
        /// </summary>
        private void saveLignes(IEnumerable<ILigne> lignes) {
            if(lignes == null)
                return;
            using(DbCommandCreator command = databaseManagerProvider.CreateCommand(TABLE_LIGNE, CommandType.TableDirect)) {
                using(ResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Updatable)) {
                    UpdatableRecord record = resultSet.CreateRecord();
                    lock(lignes) {
                        foreach(ILigne ligne in lignes) {
                            if(mustSaveLigne(ligne)) {
                                // No_Ligne
                                record.SetString(0, ligne.NoLigne);
                                // InstanceID goes into column 1 and is also the key under which
                                // the log is saved below.
                                record.SetValue(1, ligne.InstanceID);
                                // The label is stored only when entered by hand; on load,
                                // loadLigneChiffrier skips a DBNull libelle, so the line keeps its
                                // computed label.
                                record.SetValue(2,
                                                ligne.IsLibelleManual()
                                                    ? (object)ligne.Libelle
                                                    : DBNull.Value);

                                // Each debit/credit column follows the same pattern: the amount is
                                // converted with DbTypeConvertion.ToDbType when its manual flag is
                                // set, and DBNull is stored otherwise.
                                record.SetValue(3, 
                                    ligne.IsBalanceVerificationDebitManual() ? 
                                        DbTypeConvertion.ToDbType(ligne.BalanceVerificationDebit) : DBNull.Value);
                                record.SetValue(4,
                                    ligne.IsBalanceVerificationCreditManual() ?
                                        DbTypeConvertion.ToDbType(ligne.BalanceVerificationCredit) : DBNull.Value);

                                record.SetValue(5,
                                    ligne.IsOperationDebitManual() ?
                                        DbTypeConvertion.ToDbType(ligne.OperationDebit) : DBNull.Value);
                                record.SetValue(6,
                                    ligne.IsOperationCreditManual() ?
                                        DbTypeConvertion.ToDbType(ligne.OperationCredit) : DBNull.Value);

                                // Columns 7 and 8 hold the manual comparative amounts that
                                // loadLigneChiffrier reads back into ComparatifManuelDebit and
                                // ComparatifManuelCredit.
                                record.SetValue(7,
                                    ligne.IsComparatifDebitManual() ?
                                        DbTypeConvertion.ToDbType(ligne.ComparatifManuelDebit) : DBNull.Value);
                                record.SetValue(8,
                                    ligne.IsComparatifCreditManual() ?
                                        DbTypeConvertion.ToDbType(ligne.ComparatifManuelCredit) : DBNull.Value);

                                // Column 9 takes the Guid held in ligneIdRepository for this line,
                                // which is the same value loadLigne registers and EcritureUserToDB
                                // uses as a target id.
                                record.SetGuid(9, this.ligneIdRepository[ligne]);
                                // The row is inserted before the log is saved. The log is linked
                                // by InstanceID, not by the Guid.
                                resultSet.Insert(record);

                                // save log for Ligne
                                _LogDAO.Save(ligne.Log, LogType.Ligne, ligne.InstanceID);
                            }
                        }
                    }
                    resultSet.Close();
                }
            }
        }

        /// <summary>
        /// Unlike saveLignes, this writes a row for every sub-line in the collection (columns 0 to
        /// 26) and then saves each one's log.
        /// </summary>
        private void saveSousLignes(IEnumerable<ISousLigne> sousLignes) {
            if(sousLignes == null)
                return;

            using(DbCommandCreator command = databaseManagerProvider.CreateCommand(TABLE_SOUS_LIGNE, CommandType.TableDirect)) {
                using(ResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Updatable)) {
                    UpdatableRecord record = resultSet.CreateRecord();
                    lock(sousLignes) {
                        foreach(ISousLigne sousLigne in sousLignes) {
                            // Column 0 is the repository Guid, which loadSousLigne reads back from
                            // the id column and registers again.
                            record.SetGuid(0, sousLigneIdRepository[sousLigne]);
                            record.SetValue(1, sousLigne.InstanceID);
                            record.SetString(2, sousLigne.NoLigne);
                            // A null or empty NoSousLigne is stored as DBNull.
                            record.SetValue(3,
                                            !String.IsNullOrEmpty(sousLigne.NoSousLigne)
                                                ? (object)sousLigne.NoSousLigne
                                                : DBNull.Value);
                            // The label is kept when the sub-line was created by the user or its
                            // label was set by hand; otherwise it is DBNull.
                            record.SetValue(4,
                                            sousLigne.IsUserSousLigne() ||
                                            sousLigne.IsLibelleManual()
                                                ? (object)sousLigne.Libelle
                                                : DBNull.Value);
                            record.SetValue(5,
                                            sousLigne.IsNoIGRFManual()
                                                ? (object)sousLigne.NoIGRF
                                                : DBNull.Value);
                            record.SetValue(6,
                                            sousLigne.IsNoTEDFManual()
                                                ? (object)sousLigne.NoTEDF
                                                : DBNull.Value);
                            // These flags are always written, and loadSousLigne reads them without
                            // a DBNull check.
                            record.SetBoolean(7, sousLigne.UseBVDebitDefault);
                            record.SetBoolean(8, sousLigne.UseBVCreditDefault);
                            // Default amounts are stored whenever they have a value, whatever the
                            // matching Use flag says.
                            record.SetValue(9,
                                            sousLigne.BVDebitDefault.HasValue
                                                ? DbTypeConvertion.ToDbType(sousLigne.BVDebitDefault)
                                                : DBNull.Value);
                            // With BVCreditDefault null the column is DBNull, and on load
                            // BVCreditDefault is left untouched.
                            record.SetValue(10,
                                            sousLigne.BVCreditDefault.HasValue
                                                ? DbTypeConvertion.ToDbType(sousLigne.BVCreditDefault)
                                                : DBNull.Value);
                            // BalanceVerificationDebit
                            record.SetValue(11,
                                            sousLigne.IsBalanceVerificationDebitManual()
                                                ? DbTypeConvertion.ToDbType(
                                                    sousLigne.BalanceVerificationDebit)
                                                : DBNull.Value);
                            // BalanceVerificationCredit
                            record.SetValue(12,
                                            sousLigne.IsBalanceVerificationCreditManual()
                                                ? DbTypeConvertion.ToDbType(
                                                    sousLigne.BalanceVerificationCredit)
                                                : DBNull.Value);
                            // OperationDebit
                            record.SetValue(13,
                                            sousLigne.IsOperationDebitManual()
                                                ? DbTypeConvertion.ToDbType(
                                                    sousLigne.OperationDebit)
                                                : DBNull.Value);
                            // OperationCredit
                            record.SetValue(14,
                                            sousLigne.IsOperationCreditManual()
                                                ? DbTypeConvertion.ToDbType(
                                                    sousLigne.OperationCredit)
                                                : DBNull.Value);
                            // UseComparatifDebitDefault
                            record.SetBoolean(15, sousLigne.UseComparatifDebitDefault);
                            // UseComparatifCreditDefault
                            record.SetBoolean(16, sousLigne.UseComparatifCreditDefault);
                            // ComparatifDebitDefault
                            record.SetValue(17,
                                            sousLigne.ComparatifDebitDefault.HasValue
                                                ? DbTypeConvertion.ToDbType(sousLigne.ComparatifDebitDefault)
                                                : DBNull.Value);
                            // ComparatifCreditDefault
                            record.SetValue(18,
                                            sousLigne.ComparatifCreditDefault.HasValue
                                                ? DbTypeConvertion.ToDbType(sousLigne.ComparatifCreditDefault)
                                                : DBNull.Value);
                            // Details
                            record.SetValue(19,
                                            sousLigne.Details is DetailsImmo
                                                ? (object)((DetailsImmo)sousLigne.Details).Taux.ToString()
                                                : DBNull.Value);

                            // Comparatif manuel Débit
                            record.SetValue(20,
                                            sousLigne.IsComparatifDebitManual()
                                                ? DbTypeConvertion.ToDbType(sousLigne.ComparatifManuelDebit)
                                                : DBNull.Value);
                            // Comparatif manuel Crédit
                            record.SetValue(21,
                                            sousLigne.IsComparatifCreditManual()
                                                ? DbTypeConvertion.ToDbType(sousLigne.ComparatifManuelCredit)
                                                : DBNull.Value);

                            // Comparatif initial Débit
                            record.SetValue(22,
                                            sousLigne.ComparatifInitialDebit.HasValue
                                                ? DbTypeConvertion.ToDbType(sousLigne.ComparatifInitialDebit)
                                                : DBNull.Value);
                            // Comparatif initial Crédit
                            record.SetValue(23,
                                            sousLigne.ComparatifInitialCredit.HasValue
                                                ? DbTypeConvertion.ToDbType(sousLigne.ComparatifInitialCredit)
                                                : DBNull.Value);

                            // Comparatif2 Débit
                            record.SetValue(24,
                                            DbTypeConvertion.ToDbType(sousLigne.Comparatif2Debit));
                            // Comparatif2 Crédit
                            record.SetValue(25,
                                            DbTypeConvertion.ToDbType(sousLigne.Comparatif2Credit));

                            // CodeGL
                            record.SetValue(26, sousLigne.IsCodeGLManual() ? (object)sousLigne.CodeGL : DBNull.Value);


                            // Insert copies the current record into the table, and every column
                            // was set above, so the next sub-line starts from a full overwrite.
                            resultSet.Insert(record);

                            // save log for SousLigne
                            _LogDAO.Save(sousLigne.Log, LogType.Sousligne, sousLigne.InstanceID);
                        }
                    }
                    // The result set is closed explicitly inside its using block once all rows are
                    // inserted.
                    resultSet.Close();
                }
            }
        }

        /// <summary>
        /// Writes a user entry in two steps: a header row through INSERT_ECRITURE keyed by the
        /// entry's Guid from ecritureIdRepository, then one INSERT_LIGNE_ECRITURE row per entry
        /// line that refers back to that same Guid.
        /// </summary>
        private void EcritureUserToDB(IChiffrier chiffrier, IEcriture _Ecriture) {

            using(DbCommandCreator command = databaseManagerProvider.CreateCommand(INSERT_ECRITURE)) {
                command.AddParameter("@id", ecritureIdRepository[_Ecriture]);
                // The type enum is stored as its integer, so the stored rows depend on the enum
                // keeping its numbering.
                command.AddParameter("@ecritureType", (int)_Ecriture.EcritureType);
                command.AddParameter("@renversement", _Ecriture.IsReverse);
                command.AddParameter("@description", DbTypeConvertion.ToDbType(_Ecriture.Description));

                // The header is inserted before any line, so a throw in the loop below comes after
                // the header row already exists.
                command.ExecuteNonQuery();
            }

            foreach(ILigneEcriture ligne in _Ecriture.LignesEcriture) {
                // Each line is cast to the concrete LigneEcriture, so any other ILigneEcriture
                // implementation throws InvalidCastException here.
                var concreteLine = (LigneEcriture)ligne;
                LigneEcritureTarget target = LigneEcritureTarget.SousLigne;
                Guid id = Guid.Empty;
                // The checks run in the order sub-line, detail, line, and the first interface that
                // matches decides the target type and which repository supplies the Guid.
                if (concreteLine.Regularisable is ISousLigne) {
                    target = LigneEcritureTarget.SousLigne;
                    id = sousLigneIdRepository[(ISousLigne)concreteLine.Regularisable]; }
                else if (concreteLine.Regularisable is IDetail) {
                    target = LigneEcritureTarget.Detail;
                    id = detailIdRepository[(IDetail)concreteLine.Regularisable];
                }
                else if (concreteLine.Regularisable is ILigne)
                {
                    target = LigneEcritureTarget.Ligne;
                    id = ligneIdRepository[(ILigne)concreteLine.Regularisable];
                }
            // The id stays Guid.Empty when Regularisable is none of the three types or the
            // repository yields Guid.Empty; either case throws ArgumentException and the line row
            // is not written.
            if (id == Guid.Empty) {
                    throw new ArgumentException("Invalid ID");
                }

                // A new command is created for each line, with the header Guid repeated as
                // @ecritureId.
                using (DbCommandCreator lineCommand = databaseManagerProvider.CreateCommand(INSERT_LIGNE_ECRITURE)) {
                    lineCommand.AddParameter("@ecritureId", ecritureIdRepository[_Ecriture]);
                    lineCommand.AddParameter("@targetType", (int)target);
                    lineCommand.AddParameter("@targetId", id);
                    // A missing debit or credit input is stored as DBNull, so a line can carry
                    // only one side. For example, InputDebit 100 with a null InputCredit stores
                    // 100 and DBNull.
                    lineCommand.AddParameter("@debit", concreteLine.InputDebit.HasValue ? DbTypeConvertion.ToDbType(concreteLine.InputDebit.Value) : DBNull.Value);
                    lineCommand.AddParameter("@credit", concreteLine.InputCredit.HasValue ? DbTypeConvertion.ToDbType(concreteLine.InputCredit.Value) : DBNull.Value);

                    lineCommand.ExecuteNonQuery();
                }
            }            
        }

        private void EcritureAutoToDB(EcritureAutomatique _Ecriture) {

                using (DbCommandCreator command = databaseManagerProvider.CreateCommand(INSERT_ECRITURE_AUTO)) {
                    command.AddParameter("@ecritureAutomatiqueType", (int)_Ecriture.EcritureAutomatiqueType);
                    command.AddParameter("@description", DbTypeConvertion.ToDbType(_Ecriture.Description));
                    

                command.ExecuteNonQuery();
                }

                foreach (ILigneEcriture ligne in _Ecriture.LignesEcriture) {
                // A line with neither a debit nor a credit input is skipped and gets no row.
                if ((ligne.InputDebit==null) && (ligne.InputCredit==null)) continue;
                    LigneEcritureTarget target = LigneEcritureTarget.SousLigne;
                    // Here the target id is text. A line is identified by its NoLigne, and a
                    // sub-line or detail by its repository Guid turned into a string. The line
                    // check comes first here, the reverse of EcritureUserToDB.
                    String id = String.Empty;
                    if (ligne.Regularisable is ILigne) {
                        target = LigneEcritureTarget.Ligne;
                        id = ((ILigne)ligne.Regularisable).NoLigne; }
                    else if (ligne.Regularisable is ISousLigne) {
                        target = LigneEcritureTarget.SousLigne;
                        id = sousLigneIdRepository[(ISousLigne)ligne.Regularisable].ToString(); }
                    else if (ligne.Regularisable is IDetail) {
                        target = LigneEcritureTarget.Detail;
                        id = detailIdRepository[(IDetail)ligne.Regularisable].ToString(); }

                    // When Regularisable matches none of the three types, the row is still
                    // inserted with target SousLigne and an empty id, since nothing here throws.
                    using (DbCommandCreator lineCommand = databaseManagerProvider.CreateCommand(INSERT_LIGNE_ECRITURE_AUTO)) {
                        lineCommand.AddParameter("@ecritureAutomatiqueType", (int)_Ecriture.EcritureAutomatiqueType);
                        lineCommand.AddParameter("@targetType", (int)target);
                        lineCommand.AddParameter("@targetId", id);
                    // Comparing the nullable input to null is the same test as HasValue, and a
                    // missing side becomes DBNull.
                    lineCommand.AddParameter("@debit", ligne.InputDebit != null ? DbTypeConvertion.ToDbType(ligne.InputDebit.Value) : DBNull.Value);
                    lineCommand.AddParameter("@credit", ligne.InputCredit != null ? DbTypeConvertion.ToDbType(ligne.InputCredit.Value) : DBNull.Value);

                        lineCommand.ExecuteNonQuery();
                    }
                }
        }
        #endregion

        /// <summary>
        /// Fills the fields that lines and sub-lines share. Each column is assigned only when it is
        /// not DBNull, so DBNull leaves the property as it was. Amounts are read as Double and
        /// converted explicitly to Montant; for example, an operationDebit of 250.75 becomes a
        /// Montant of 250.75.
        /// </summary>
        private void loadLigneChiffrier(ILigneChiffrier ligne, IDataReader reader) {
            if(!DBNull.Value.Equals(reader["libelle"]))
                ligne.Libelle = ObjectUtils.Cast<String>(reader["libelle"]);
            if(!DBNull.Value.Equals(reader["balanceVerificationCredit"]))
                ligne.BalanceVerificationCredit = (Montant)ObjectUtils.Cast<Double>(reader["balanceVerificationCredit"]);
            if(!DBNull.Value.Equals(reader["balanceVerificationDebit"]))
                ligne.BalanceVerificationDebit = (Montant)ObjectUtils.Cast<Double>(reader["balanceVerificationDebit"]);
            if(!DBNull.Value.Equals(reader["operationCredit"]))
                ligne.OperationCredit = (Montant)ObjectUtils.Cast<Double>(reader["operationCredit"]);
            if(!DBNull.Value.Equals(reader["operationDebit"]))
                ligne.OperationDebit = (Montant)ObjectUtils.Cast<Double>(reader["operationDebit"]);
            if(!DBNull.Value.Equals(reader["comparatifManuelCredit"]))
                ligne.ComparatifManuelCredit = (Montant)ObjectUtils.Cast<Double>(reader["comparatifManuelCredit"]);
            if(!DBNull.Value.Equals(reader["comparatifManuelDebit"]))
                ligne.ComparatifManuelDebit = (Montant)ObjectUtils.Cast<Double>(reader["comparatifManuelDebit"]);
        }

        /// <summary>
        /// Registers the line's stored Guid, fills the shared fields, then sets InstanceID and
        /// fills the log.
        /// </summary>
        private void loadLigne(ILigne ligne, IDataReader reader) {
            // An id cast to Guid.Empty does not go through Register; the else branch only
            // registers a non-empty stored Guid.
            Guid id = ObjectUtils.Cast<Guid>(reader["id"]);
            // if there is no the id (0)
            if(id == Guid.Empty)
                // so add it with a new Guid
                ligneIdRepository.Add(ligne);
            else
                // register it
                ligneIdRepository.Register(id, ligne);

            // The Guid is registered before the fields are read, so later saves and entry lookups
            // find this line under the same id.
            loadLigneChiffrier(ligne, reader);

            if(ligne == null)
                return;

            // instanceID is read as a signed Int32 and converted to UInt32; when the column is
            // DBNull, InstanceID keeps its current value.
            if(!DBNull.Value.Equals(reader["instanceID"]))
                ligne.InstanceID = (UInt32)ObjectUtils.Cast<Int32>(reader["instanceID"]);

            // load log for Ligne
            _LogDAO.Fill(ligne.Log, LogType.Ligne, ligne.InstanceID);
        }

        /// <summary>
        /// Charge les informations de la sous ligne fournie en entrée
        /// depuis la base de données
        /// </summary>
        /// <param name="sousLigne"></param>
        /// <param name="reader"></param>
        private void loadSousLigne(ISousLigne sousLigne, IDataReader reader) {
            // Unlike loadLigne, the stored Guid is registered directly, with no check for
            // Guid.Empty.
            sousLigneIdRepository.Register(ObjectUtils.Cast<Guid>(reader["id"]), sousLigne);

            loadLigneChiffrier(sousLigne, reader);
            // InstanceID is set before the log fill below because the log is keyed by it.
            if(!DBNull.Value.Equals(reader["instanceID"]))
                sousLigne.InstanceID = (UInt32)ObjectUtils.Cast<Int32>(reader["instanceID"]);

            // load log for SousLigne
            _LogDAO.Fill(sousLigne.Log, LogType.Sousligne, sousLigne.InstanceID);

            // The flags are cast without a DBNull check, which matches saveSousLignes always
            // writing a boolean to them.
            sousLigne.UseBVDebitDefault = ObjectUtils.Cast<Boolean>(reader["useBVDebitDefault"]);
            sousLigne.UseBVCreditDefault = ObjectUtils.Cast<Boolean>(reader["useBVCreditDefault"]);

            if(!DBNull.Value.Equals(reader["bVDebitDefault"]))
                sousLigne.BVDebitDefault = (Montant)ObjectUtils.Cast<Double>(reader["bVDebitDefault"]);
            if(!DBNull.Value.Equals(reader["bVCreditDefault"]))
                sousLigne.BVCreditDefault = (Montant)ObjectUtils.Cast<Double>(reader["bVCreditDefault"]);

            // These comparative flags are cast straight to Boolean, the same way as the balance
            // verification flags above.
            sousLigne.UseComparatifDebitDefault = ObjectUtils.Cast<Boolean>(reader["useComparatifDebitDefault"]);
            sousLigne.UseComparatifCreditDefault = ObjectUtils.Cast<Boolean>(reader["useComparatifCreditDefault"]);
            
            if(!DBNull.Value.Equals(reader["comparatifDebitDefault"]))
                sousLigne.ComparatifDebitDefault = (Montant)ObjectUtils.Cast<Double>(reader["comparatifDebitDefault"]);
            if(!DBNull.Value.Equals(reader["comparatifCreditDefault"]))
                sousLigne.ComparatifCreditDefault = (Montant)ObjectUtils.Cast<Double>(reader["comparatifCreditDefault"]);

            // Comparatifs 2 débit/Crédit
            if(!DBNull.Value.Equals(reader["comparatif2Debit"]))
                sousLigne.Comparatif2Debit = (Montant)ObjectUtils.Cast<Double>(reader["comparatif2Debit"]);
            // Comparatif2 amounts are assigned only when present, even though saveSousLignes
            // writes them without a HasValue check.
            if(!DBNull.Value.Equals(reader["comparatif2Credit"]))
                sousLigne.Comparatif2Credit = (Montant)ObjectUtils.Cast<Double>(reader["comparatif2Credit"]);

            // comparatifs initiaux
            if(!DBNull.Value.Equals(reader["comparatifInitialDebit"]))
                sousLigne.ComparatifInitialDebit = (Montant)ObjectUtils.Cast<Double>(reader["comparatifInitialDebit"]);
            // The TauxImmo column that follows is parsed with TauxAmortissement.Parse and assigned
            // through a cast of Details to DetailsImmo. This matches saveSousLignes, which writes
            // that column from Taux.ToString only for DetailsImmo details, so the ToString and
            // Parse forms must round-trip.
            if(!DBNull.Value.Equals(reader["comparatifInitialCredit"]))
                sousLigne.ComparatifInitialCredit = (Montant)ObjectUtils.Cast<Double>(reader["comparatifInitialCredit"]);

            // Taux d'amortissement
            if(!DBNull.Value.Equals(reader["TauxImmo"]))
                ((DetailsImmo)sousLigne.Details).Taux =
                    TauxAmortissement.Parse(reader["TauxImmo"].ToString());

            // IGRF, TEDF and CodeGL are stored only when set by hand, so here they are assigned
            // only when a value is present.
            if(!DBNull.Value.Equals(reader["noIGRF"]))
                sousLigne.NoIGRF = ObjectUtils.Cast<String>(reader["noIGRF"]);
            if(!DBNull.Value.Equals(reader["noTEDF"]))
                sousLigne.NoTEDF = ObjectUtils.Cast<String>(reader["noTEDF"]);

            if (!DBNull.Value.Equals(reader["codeGL"]))
                sousLigne.CodeGL = ObjectUtils.Cast<String>(reader["codeGL"]);
            
    }

        /// <summary>
        /// Construit la commande nécessaire pour créer une ligne
        /// </summary>
        /// <param name="ligne">
        /// Ligne à sauvegarder
        /// </param>
        /// <param name="command">
        /// Commande de base de données à utiliser
        /// </param>
        /// <param name="withLabel">
        /// Existe t-il un libellé pour cette ligne
        /// </param>
        private void buildLigneCommand(ILigne ligne, DbCommandCreator command, Boolean withLabel) {
            // Adds the shared ligne-chiffrier parameters first, then @instanceID as the one extra
            // parameter for a line.
            buildLigneChiffrierCommand(ligne, command, true);
            command.AddParameter("@instanceID", ligne.InstanceID);
        }
    }
}
