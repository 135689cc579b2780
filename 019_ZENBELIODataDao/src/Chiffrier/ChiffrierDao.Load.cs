/*
 * Rebuilds an in-memory Chiffrier from the database in a fixed sequence of reader passes: section
 * titles, lines, sub-lines, one pass per detail kind, automatic-adjustment settings, automatic
 * entries and finally ordinary entries. Objects are linked across passes through shared Guid
 * repositories: each detail is registered in detailIdRepository as it is created, so the loan pass
 * and the entry-line passes can find it, and each ordinary entry is registered in
 * ecritureIdRepository before its lines are read. Sub-lines are resolved through
 * sousLigneIdRepository and lines through ligneIdRepository, which this method reads but never
 * writes. The whole load runs under a lock on the DAO instance, and the structural passes also run
 * inside the chiffrier's update handle. Later passes resolve Guids that earlier passes registered,
 * so the regions cannot be reordered freely.
 */
using System;
using System.Linq;
using Commons;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Regularisations.Automatique;

namespace ZENBELIO.Data.Dao.Chiffrier
{
    public partial class ChiffrierDao : IChiffrierDao
    {
        /// <summary>
        /// Fills an existing chiffrier in place and returns nothing. Sections and lines are only
        /// looked up through the chiffrier's indexers, never created, while sub-lines, details and
        /// ordinary entries are created from rows. _RegulProvider supplies the automatic-adjustment
        /// settings whose Enabled flags are restored near the end. Outside the one try block around
        /// automatic entry lines, an exception in any pass propagates out of Load and leaves the
        /// chiffrier with whatever the earlier passes already applied.
        /// </summary>
        public void Load(ZENBELIO.Data.Chiffrier.Chiffrier chiffrier, IRegulAutoProvider _RegulProvider)
        {
            // Locking on this serialises Load with any other code that locks the same DAO
            // instance. Two loads therefore cannot interleave their reads and writes of the shared
            // id repositories or their use of databaseManagerProvider.
            lock (this)
            {
                // The update handle covers the section, line, sub-line and detail passes and is
                // disposed before the regularisation passes begin. Any step that must run under
                // the handle has to stay above its closing brace.
                using (chiffrier.GetUpdateHandle())
                {
                    // These two named automatic adjustments are switched off before any data is
                    // loaded. This method does not switch them back on by name; the settings pass
                    // further down only assigns Enabled from stored rows for items in
                    // _RegulProvider.Items that have one.
                    _RegulProvider.Disable("Stocks");
                    _RegulProvider.Disable("Amortissements");

                    #region Section

                    using (var command = databaseManagerProvider.CreateCommand(SELECT_SECTIONS))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            chiffrier.Sections[reader["noSection"].Cast<string>()].Titre = reader["titre"].Cast<string>();
                        }
                    }

                    #endregion

                    #region Ligne

                    // Lines are matched by their noLigne text. The chiffrier decides which lines
                    // exist, and loadLigne copies the rest of the same reader row onto the
                    // matching line.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_LIGNES))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ILigne ligne = chiffrier.Lignes[reader["noLigne"].Cast<string>()];
                            // A row whose noLigne is unknown to the chiffrier makes the indexer
                            // return null and is skipped without error.
                            if (ligne != null)
                                loadLigne(ligne, reader);
                        }
                    }

                    #endregion

                    #region SousLigne

                    // Sub-line rows carry both the parent line number and an optional sub-line
                    // number. Existing sub-lines are reused and missing ones are created, so this
                    // pass can add sub-lines to the chiffrier.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_SOUS_LIGNES))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // As in the line pass, a row for a line the chiffrier does not hold is
                            // ignored, along with its sub-line.
                            ILigne ligne = chiffrier.Lignes[reader["noLigne"].Cast<string>()];
                            if (ligne != null)
                            {
                                ISousLigne sousLigne = null;
                                // A null noSousLigne means the row names no existing sub-line, so
                                // the lookup is skipped and sousLigne stays null, which forces
                                // creation below.
                                if (!DBNull.Value.Equals(reader["noSousLigne"]))
                                {
                                    sousLigne = ligne.SousLignes[reader["noSousLigne"].Cast<string>()];
                                }

                                // When no existing sub-line matched, a new one is created on the
                                // parent line. Its label comes from libelle, or from the parent
                                // line's Libelle when libelle is null. For example, a row with a
                                // null libelle under a line labelled Ventes yields a new sub-line
                                // also labelled Ventes.
                                if (sousLigne == null)
                                {
                                    if (!DBNull.Value.Equals(reader["libelle"]))
                                    {
                                        sousLigne = ligne.CreateSousLigne(reader["libelle"].Cast<string>());
                                    }
                                    else
                                    {
                                        sousLigne = ligne.CreateSousLigne(ligne.Libelle);
                                    }
                                }

                                // Found and newly created sub-lines alike get the remaining
                                // columns applied by loadSousLigne.
                                loadSousLigne(sousLigne, reader);
                            }
                        }
                    }

                    #endregion

                    #region Details

                    #region DetailDefault

                    // Every detail pass creates its detail through the owning sub-line's
                    // Details.CreateDetail and then casts it to the expected concrete type. The
                    // sub-line decides the kind of detail, so each query must return only rows
                    // that belong to sub-lines of that kind. Sub-lines are found by Guid in
                    // sousLigneIdRepository, which nothing in this method writes to.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_DEFAULT))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ISousLigne sousLigne = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()];
                            // In this pass, a row whose sousLigneId yields no sub-line is skipped
                            // instead of creating a detail.
                            if (sousLigne != null)
                            {
                                DetailDefault detail = sousLigne.Details.CreateDetail().Cast<DetailDefault>();
                                // Registering under the row's id lets the loan pass and both
                                // entry-line passes later turn detailId and targetId Guids back
                                // into this object. A detail left unregistered could never be
                                // found as the target of an entry line.
                                detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                                // instanceID is read as Int32 and converted to UInt32.
                                // Non-negative values keep their value, for example 57 stays 57,
                                // while in the default unchecked context a negative value wraps,
                                // so -1 becomes 4294967295.
                                detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                                detail.CodeGL = reader["codeGL"].Cast<string>();
                                detail.Description = reader["description"].Cast<string>();
                                detail.Credit = reader["credit"].Cast<double>();
                                detail.Debit = reader["debit"].Cast<double>();
                                detail.Comparatif2Credit = reader["comparatif2Credit"].Cast<double>();
                                detail.Comparatif2Debit = reader["comparatif2Debit"].Cast<double>();
                                // The log is filled last because its key is InstanceID. If this
                                // call were moved above the InstanceID assignment, it would use
                                // whatever value CreateDetail left there.
                                _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                            }
                        }
                    }

                    #endregion

                    #region DetailDefaultPartie

                    // This pass reads the same columns as the default pass, plus
                    // partiePersonnelle, which is stored in PartiePersonnelle.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_DEFAULT_PARTIE))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailDefaultPartie detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailDefaultPartie>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();
                            detail.Credit = reader["credit"].Cast<double>();
                            detail.Debit = reader["debit"].Cast<double>();
                            detail.PartiePersonnelle = reader["partiePersonnelle"].Cast<double>();
                            detail.Comparatif2Credit = reader["comparatif2Credit"].Cast<double>();
                            detail.Comparatif2Debit = reader["comparatif2Debit"].Cast<double>();
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailCirculation

                    // Circulation details keep the shared credit and debit fields and add the
                    // depotsCirculation and chequesCirculation columns as Depots and Cheques.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_CIRCULATION))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailCirculation detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailCirculation>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();
                            detail.Credit = reader["credit"].Cast<double>();
                            detail.Debit = reader["debit"].Cast<double>();
                            detail.Depots = reader["depotsCirculation"].Cast<double>();
                            detail.Cheques = reader["chequesCirculation"].Cast<double>();
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailActions

                    // Share details carry no credit or debit. They hold rachetees, emises,
                    // valeurUnitaire and an integer count nbr. Rows whose sub-line is not found
                    // are skipped.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_ACTIONS))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ISousLigne sousLigne = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()];
                            if (sousLigne != null)
                            {
                                DetailActions detail = sousLigne.Details.CreateDetail().Cast<DetailActions>();
                                detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                                detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                                detail.CodeGL = reader["codeGL"].Cast<string>();
                                detail.Description = reader["description"].Cast<string>();
                                detail.Rachetees = reader["rachetees"].Cast<double>();
                                detail.Emises = reader["emises"].Cast<double>();
                                detail.ValeurUnitaire = reader["valeurUnitaire"].Cast<double>();
                                detail.Nbr = reader["nbr"].Cast<Int32>();
                                _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                            }
                        }
                    }

                    #endregion

                    #region DetailActionsRachetables

                    // This pass reads the same fields as DetailActions, plus portion1 to portion5,
                    // which go in order into CT1 to CT5.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_ACTIONS_RACHETABLES))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ISousLigne sousLigne = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()];
                            if (sousLigne != null)
                            {
                                DetailActionsRachetables detail = sousLigne.Details.CreateDetail().Cast<DetailActionsRachetables>();
                                detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                                detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                                detail.CodeGL = reader["codeGL"].Cast<string>();
                                detail.Description = reader["description"].Cast<string>();
                                detail.Rachetees = reader["rachetees"].Cast<double>();
                                detail.Emises = reader["emises"].Cast<double>();
                                detail.ValeurUnitaire = reader["valeurUnitaire"].Cast<double>();
                                detail.Nbr = reader["nbr"].Cast<Int32>();
                                detail.CT1 = reader["portion1"].Cast<double>();
                                detail.CT2 = reader["portion2"].Cast<double>();
                                detail.CT3 = reader["portion3"].Cast<double>();
                                detail.CT4 = reader["portion4"].Cast<double>();
                                detail.CT5 = reader["portion5"].Cast<double>();
                                _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                            }
                        }
                    }

                    #endregion
                    
                    #region DetailDetteCourtTerme

                    // Short-term debt rows add an authorised amount, a rate, a renewal date and a
                    // guarantee to the shared credit and debit fields.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_DETTE_COURT_TERME))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailDetteCourtTerme detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailDetteCourtTerme>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();
                            detail.Debit = reader["debit"].Cast<double>();
                            detail.Credit = reader["credit"].Cast<double>();
                            detail.MontantAutorise = reader["montantAutorise"].Cast<double>();
                            // TauxInteret is kept as text here, whereas the loan pass below reads
                            // its tauxInteret column as a double.
                            detail.TauxInteret = reader["tauxInteret"].Cast<string>();
                            // A null renewal date becomes DateTime.MinValue. Code that reads
                            // DateRenouvellement must therefore treat MinValue as meaning no date,
                            // since it will never see null.
                            detail.DateRenouvellement = DBNull.Value.Equals(reader["dateRenouvellement"]) ? DateTime.MinValue :
                                                                 reader["dateRenouvellement"].Cast<DateTime>();
                            detail.Garantie = reader["garantie"].Cast<string>();
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailDetteLongTerme

                    // Long-term debt rows carry the opening balance, new borrowing, capital repaid
                    // and renegotiable amounts, plus five capital portions. Their Emprunt is
                    // attached later, in the loan pass.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_DETTE_LONG_TERME))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailDetteLongTerme detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailDetteLongTerme>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            detail.SoldeAnP = reader["soldeAnP"].Cast<double>();
                            detail.NewEmprunt = reader["newEmprunt"].Cast<double>();
                            detail.CapitalRembourse = reader["capitalRembourse"].Cast<double>();
                            // The column reporterNewEmpruntAuFlux feeds the property
                            // ReporterNewEmpruntAuFt. Because the names differ, a text search for
                            // one will not find the other.
                            detail.ReporterNewEmpruntAuFt = reader["reporterNewEmpruntAuFlux"].Cast<bool>();
                            detail.InteretCapitaliseNew = reader["interetCapitaliseNew"].Cast<double>();
                            detail.Renegociable = reader["renegociable"].Cast<double>();
                            // Here portion1 to portion5 fill CapitalPortionCT1 to
                            // CapitalPortionCT5. The bond pass instead reads separate
                            // capitalPortion and interetPortion columns, and also an Autre column.
                            detail.CapitalPortionCT1 = reader["portion1"].Cast<double>();
                            detail.CapitalPortionCT2 = reader["portion2"].Cast<double>();
                            detail.CapitalPortionCT3 = reader["portion3"].Cast<double>();
                            detail.CapitalPortionCT4 = reader["portion4"].Cast<double>();
                            detail.CapitalPortionCT5 = reader["portion5"].Cast<double>();
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailApportReporte

                    // This pass sets no CodeGL or Description, so those keep whatever values
                    // CreateDetail gave the new detail.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_APPORT_REPORTE))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailApportReporte detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailApportReporte>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();

                            detail.SoldeAnP = reader["soldeAnP"].Cast<double>();
                            detail.NewApport = reader["newApport"].Cast<double>();
                            detail.Amortissement = reader["amortissement"].Cast<double>();
                            detail.PortionCourtTerme = reader["portionCourtTerme"].Cast<double>();
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailImmobilisation

                    // Fixed-asset rows combine cost figures, an amortisation rate, an acquisition
                    // date and accumulated amortisation amounts. Two of the amounts are optional.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_IMMOBILISATION))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailImmobilisation detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailImmobilisation>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();
                            // Taux is rebuilt from two columns. tauxValue is narrowed from double
                            // to float, and tauxType is cast from int to TauxAmortissementType. An
                            // int outside the enum's declared values still converts without error,
                            // because C# enum casts do not check range.
                            detail.Taux = new Types.TauxAmortissement((float)reader["tauxValue"].Cast<double>(), (Types.TauxAmortissement.TauxAmortissementType)reader["tauxType"].Cast<int>());
                            detail.CoutAnP = reader["coutAnP"].Cast<double>();
                            detail.CoutAcquisition = reader["coutAcquisition"].Cast<double>();
                            detail.MontantDecaisse = reader["montantDecaisse"].Cast<double>();
                            detail.CoutDisposition = reader["coutDisposition"].Cast<double>();
                            // As with the renewal date above, a null acquisition date becomes
                            // DateTime.MinValue.
                            detail.DateAcquisition = DBNull.Value.Equals(reader["dateAcquisition"]) ? DateTime.MinValue :
                                                                 reader["dateAcquisition"].Cast<DateTime>();
                            detail.AmmSoldeAnP = reader["ammSoldeAnP"].Cast<double>();
                            // ammDepense and perteGain are optional. When one is null its
                            // assignment is skipped, and the property keeps the value the new
                            // detail started with. The other amounts are read with no null test.
                            if (!DBNull.Value.Equals(reader["ammDepense"]))
                            {
                                detail.AmmDepense = reader["ammDepense"].Cast<double>();
                            }
                            detail.AmmDisposition = reader["ammDisposition"].Cast<double>();
                            detail.Disposition = reader["disposition"].Cast<double>();
                            if (!DBNull.Value.Equals(reader["perteGain"]))
                            {
                                detail.PerteGain = reader["perteGain"].Cast<double>();
                            }
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailObligation

                    // Bond rows carry both capital and interest split into five numbered portions,
                    // each with an extra Autre column. These come from the capitalPortionN and
                    // interetPortionN columns, not from the portionN columns used by long-term
                    // debt.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_OBLIGATION))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailObligation detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailObligation>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            detail.SoldeAnP = reader["soldeAnP"].Cast<double>();
                            detail.NewEmprunt = reader["newEmprunt"].Cast<double>();
                            detail.CapitalRembourse = reader["capitalRembourse"].Cast<double>();
                            detail.InteretCapitaliseNew = reader["interetCapitaliseNew"].Cast<double>();
                            detail.Renegociable = reader["renegociable"].Cast<double>();
                            detail.CapitalPortionCT1 = reader["capitalPortion1"].Cast<double>();
                            detail.CapitalPortionCT2 = reader["capitalPortion2"].Cast<double>();
                            detail.CapitalPortionCT3 = reader["capitalPortion3"].Cast<double>();
                            detail.CapitalPortionCT4 = reader["capitalPortion4"].Cast<double>();
                            detail.CapitalPortionCT5 = reader["capitalPortion5"].Cast<double>();
                            detail.CapitalPortionCTAutre = reader["capitalPortionAutre"].Cast<double>();
                            detail.InteretPortionCT1 = reader["interetPortion1"].Cast<double>();
                            detail.InteretPortionCT2 = reader["interetPortion2"].Cast<double>();
                            detail.InteretPortionCT3 = reader["interetPortion3"].Cast<double>();
                            detail.InteretPortionCT4 = reader["interetPortion4"].Cast<double>();
                            detail.InteretPortionCT5 = reader["interetPortion5"].Cast<double>();
                            detail.InteretPortionCTAutre = reader["interetPortionAutre"].Cast<double>();
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region Emprunt

                    // Loans are attached only after both loan-bearing detail passes have run,
                    // because detailId is resolved through detailIdRepository. Moved earlier, this
                    // region would read rows for bonds and long-term debts that had not yet been
                    // registered.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_EMPRUNT))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            IDetail detail = detailIdRepository.Get(reader["detailId"].Cast<Guid>());
                            // The resolved detail is tested against the two kinds that carry a
                            // loan. A row whose detail is of any other kind matches neither branch
                            // and is ignored.
                            DetailDetteLongTerme detailDetteLongTerme = detail as DetailDetteLongTerme;
                            DetailObligation detailObligation = detail as DetailObligation;

                            if (detailDetteLongTerme != null)
                            {
                                // The Emprunt is built from seven columns in constructor order:
                                // dateEmprunt, datePremierVersement, capitalEmprunte, capitalFin,
                                // tauxInteret, duree and frequence, the last cast from int to
                                // Frequence. Both branches build it the same way, and a second row
                                // for the same detail replaces the first loan.
                                detailDetteLongTerme.Emprunt = new Emprunt(reader["dateEmprunt"].Cast<DateTime>(), reader["datePremierVersement"].Cast<DateTime>(), reader["capitalEmprunte"].Cast<double>(), reader["capitalFin"].Cast<double>(),
                                                                           reader["tauxInteret"].Cast<double>(), reader["duree"].Cast<int>(), (Frequence)reader["frequence"].Cast<int>());
                            }
                            else if(detailObligation != null)
                            {
                                detailObligation.Emprunt = new Emprunt(reader["dateEmprunt"].Cast<DateTime>(), reader["datePremierVersement"].Cast<DateTime>(), reader["capitalEmprunte"].Cast<double>(), reader["capitalFin"].Cast<double>(),
                                                                       reader["tauxInteret"].Cast<double>(), reader["duree"].Cast<int>(), (Frequence)reader["frequence"].Cast<int>());
                            }
                        }
                    }

                    #endregion

                    #region DetailPlacement

                    // This pass reads the basic investment fields: three cost columns and
                    // disposition, with perteGain applied only when it is not null.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_PLACEMENT))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailPlacement detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailPlacement>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            detail.CoutAnP = reader["coutAnP"].Cast<double>();
                            detail.CoutAcquisition = reader["coutAcquisition"].Cast<double>();
                            detail.CoutDisposition = reader["coutDisposition"].Cast<double>();
                            detail.Disposition = reader["disposition"].Cast<double>();
                            if (!DBNull.Value.Equals(reader["perteGain"]))
                            {
                                detail.PerteGain = reader["perteGain"].Cast<double>();
                            }
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailPlacementAvecCourtTerme

                    // This pass adds courtTerme to the basic investment fields, with the same
                    // optional perteGain rule.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_PLACEMENT_AVEC_COURT_TERME))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailPlacementAvecCourtTerme detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailPlacementAvecCourtTerme>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            detail.CoutAnP = reader["coutAnP"].Cast<double>();
                            detail.CoutAcquisition = reader["coutAcquisition"].Cast<double>();
                            detail.CoutDisposition = reader["coutDisposition"].Cast<double>();
                            detail.CourtTerme = reader["courtTerme"].Cast<double>();
                            detail.Disposition = reader["disposition"].Cast<double>();
                            if (!DBNull.Value.Equals(reader["perteGain"]))
                            {
                                detail.PerteGain = reader["perteGain"].Cast<double>();
                            }
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailPlacementParts

                    // This pass adds courtTerme and four tax amounts to the basic investment
                    // fields. The federal and provincial values, each imposed and reported, are
                    // each read from their own column.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_PLACEMENT_PARTS))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailPlacementParts detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailPlacementParts>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            detail.CoutAnP = reader["coutAnP"].Cast<double>();
                            detail.CoutAcquisition = reader["coutAcquisition"].Cast<double>();
                            detail.CoutDisposition = reader["coutDisposition"].Cast<double>();
                            detail.CourtTerme = reader["courtTerme"].Cast<double>();
                            detail.ImposeFed = reader["imposeFed"].Cast<double>();
                            detail.ImposeProv = reader["imposeProv"].Cast<double>();
                            detail.ReportFed = reader["reportFed"].Cast<double>();
                            detail.ReportProv = reader["reportProv"].Cast<double>();
                            detail.Disposition = reader["disposition"].Cast<double>();
                            if (!DBNull.Value.Equals(reader["perteGain"]))
                            {
                                detail.PerteGain = reader["perteGain"].Cast<double>();
                            }
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailPlacementAvecJusteValeur

                    // This pass adds justeValeur to the basic investment fields.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_PLACEMENT_AVEC_JUSTE_VALEUR))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailPlacementAvecJusteValeur detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailPlacementAvecJusteValeur>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            detail.CoutAnP = reader["coutAnP"].Cast<double>();
                            detail.CoutAcquisition = reader["coutAcquisition"].Cast<double>();
                            detail.CoutDisposition = reader["coutDisposition"].Cast<double>();
                            detail.JusteValeur = reader["justeValeur"].Cast<double>();
                            detail.Disposition = reader["disposition"].Cast<double>();
                            if (!DBNull.Value.Equals(reader["perteGain"]))
                            {
                                detail.PerteGain = reader["perteGain"].Cast<double>();
                            }
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailPlacementAvecGainLatent

                    // This pass adds both justeValeur and gainsLatents to the basic investment
                    // fields.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_PLACEMENT_AVEC_GAIN_LATENT))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailPlacementAvecGainLatent detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailPlacementAvecGainLatent>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            detail.CoutAnP = reader["coutAnP"].Cast<double>();
                            detail.CoutAcquisition = reader["coutAcquisition"].Cast<double>();
                            detail.CoutDisposition = reader["coutDisposition"].Cast<double>();
                            detail.JusteValeur = reader["justeValeur"].Cast<double>();
                            detail.GainsLatents = reader["gainsLatents"].Cast<double>();
                            detail.Disposition = reader["disposition"].Cast<double>();
                            if (!DBNull.Value.Equals(reader["perteGain"]))
                            {
                                detail.PerteGain = reader["perteGain"].Cast<double>();
                            }
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailStock

                    // Stock details hold two groups, Precedent and Courant, each with a quantity,
                    // a price and a value. They are read from the AnP and AnC columns
                    // respectively.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_STOCK))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailStock detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailStock>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            // Each of the six stock values is optional, and a null column leaves
                            // the matching property at its creation value. For example, a row with
                            // only qtAnC filled changes Courant.Quantite and nothing else in
                            // either group.
                            if (!DBNull.Value.Equals(reader["qtAnP"]))
                            {
                                // Quantities are narrowed from double to Single, so they keep only
                                // single precision.
                                detail.Precedent.Quantite = (Single)reader["qtAnP"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixAnP"]))
                            {
                                // The price passes through float before becoming a Montant, so it
                                // keeps only float precision: 0.1 arrives as about 0.100000001.
                                // The value below is converted straight from double, without that
                                // step.
                                detail.Precedent.Prix = (Types.Montant)(float)reader["prixAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueAnP"]))
                            {
                                detail.Precedent.Valeur = (Types.Montant)reader["valueAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["qtAnC"]))
                            {
                                detail.Courant.Quantite = (Single)reader["qtAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixAnC"]))
                            {
                                detail.Courant.Prix = (Types.Montant)(float)reader["prixAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueAnC"]))
                            {
                                detail.Courant.Valeur = (Types.Montant)reader["valueAnC"].Cast<double>();
                            }
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailStockAgricole

                    // Agricultural stock splits its figures into Adm and NAdm columns. Adm columns
                    // fill Precedent and Courant, NAdm columns fill NonAdmPrecedent and
                    // NonAdmCourant, and in each case AnP columns go to the Precedent side and AnC
                    // columns to the Courant side.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_STOCK_AGRICOLE))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailStockAgricole detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailStockAgricole>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);
                            
                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            if (!DBNull.Value.Equals(reader["qtAdmAnP"]))
                            {
                                detail.Precedent.Quantite = (Single)reader["qtAdmAnP"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixAdmAnP"]))
                            {
                                detail.Precedent.Prix = (Types.Montant)(float)reader["prixAdmAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueAdmAnP"]))
                            {
                                detail.Precedent.Valeur = (Types.Montant)reader["valueAdmAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["qtAdmAnC"]))
                            {
                                detail.Courant.Quantite = (Single)reader["qtAdmAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixAdmAnC"]))
                            {
                                detail.Courant.Prix = (Types.Montant)(float)reader["prixAdmAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueAdmAnC"]))
                            {
                                detail.Courant.Valeur = (Types.Montant)reader["valueAdmAnC"].Cast<double>();
                            }

                            // The NAdm group follows the same null rules and conversions as the
                            // Adm group above: null columns are skipped, quantities are narrowed
                            // to Single and prices pass through float.
                            if (!DBNull.Value.Equals(reader["qtNAdmAnP"]))
                            {
                                detail.NonAdmPrecedent.Quantite = (Single)reader["qtNAdmAnP"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixNAdmAnP"]))
                            {
                                detail.NonAdmPrecedent.Prix = (Types.Montant)(float)reader["prixNAdmAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueNAdmAnP"]))
                            {
                                detail.NonAdmPrecedent.Valeur = (Types.Montant)reader["valueNAdmAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["qtNAdmAnC"]))
                            {
                                detail.NonAdmCourant.Quantite = (Single)reader["qtNAdmAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixNAdmAnC"]))
                            {
                                detail.NonAdmCourant.Prix = (Types.Montant)(float)reader["prixNAdmAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueNAdmAnC"]))
                            {
                                detail.NonAdmCourant.Valeur = (Types.Montant)reader["valueNAdmAnC"].Cast<double>();
                            }
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #region DetailStockAgricoleRevente

                    // This pass reads the same twelve Adm and NAdm columns as the agricultural
                    // pass, plus six Rev columns that fill ReventePrecedent and ReventeCourant.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_DETAILS_STOCK_AGRICOLE_REVENTE))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DetailStockAgricoleRevente detail = sousLigneIdRepository[reader["sousLigneId"].Cast<Guid>()].Details.CreateDetail().Cast<DetailStockAgricoleRevente>();
                            detailIdRepository.Register(reader["id"].Cast<Guid>(), detail);

                            detail.InstanceID = (UInt32)reader["instanceID"].Cast<Int32>();
                            detail.CodeGL = reader["codeGL"].Cast<string>();
                            detail.Description = reader["description"].Cast<string>();

                            if (!DBNull.Value.Equals(reader["qtAdmAnP"]))
                            {
                                detail.Precedent.Quantite = (Single)reader["qtAdmAnP"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixAdmAnP"]))
                            {
                                detail.Precedent.Prix = (Types.Montant)(float)reader["prixAdmAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueAdmAnP"]))
                            {
                                detail.Precedent.Valeur = (Types.Montant)reader["valueAdmAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["qtAdmAnC"]))
                            {
                                detail.Courant.Quantite = (Single)reader["qtAdmAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixAdmAnC"]))
                            {
                                detail.Courant.Prix = (Types.Montant)(float)reader["prixAdmAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueAdmAnC"]))
                            {
                                detail.Courant.Valeur = (Types.Montant)reader["valueAdmAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["qtNAdmAnP"]))
                            {
                                detail.NonAdmPrecedent.Quantite = (Single)reader["qtNAdmAnP"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixNAdmAnP"]))
                            {
                                detail.NonAdmPrecedent.Prix = (Types.Montant)(float)reader["prixNAdmAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueNAdmAnP"]))
                            {
                                detail.NonAdmPrecedent.Valeur = (Types.Montant)reader["valueNAdmAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["qtNAdmAnC"]))
                            {
                                detail.NonAdmCourant.Quantite = (Single)reader["qtNAdmAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixNAdmAnC"]))
                            {
                                detail.NonAdmCourant.Prix = (Types.Montant)(float)reader["prixNAdmAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueNAdmAnC"]))
                            {
                                detail.NonAdmCourant.Valeur = (Types.Montant)reader["valueNAdmAnC"].Cast<double>();
                            }

                            // Resale figures follow the same pattern: null columns are skipped,
                            // quantities go to Single and prices pass through float before
                            // becoming a Montant.
                            if (!DBNull.Value.Equals(reader["qtRevAnP"]))
                            {
                                detail.ReventePrecedent.Quantite = (Single)reader["qtRevAnP"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixRevAnP"]))
                            {
                                detail.ReventePrecedent.Prix = (Types.Montant)(float)reader["prixRevAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueRevAnP"]))
                            {
                                detail.ReventePrecedent.Valeur = (Types.Montant)reader["valueRevAnP"].Cast<Double>();
                            }

                            if (!DBNull.Value.Equals(reader["qtRevAnC"]))
                            {
                                detail.ReventeCourant.Quantite = (Single)reader["qtRevAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["prixRevAnC"]))
                            {
                                detail.ReventeCourant.Prix = (Types.Montant)(float)reader["prixRevAnC"].Cast<double>();
                            }

                            if (!DBNull.Value.Equals(reader["valueRevAnC"]))
                            {
                                detail.ReventeCourant.Valeur = (Types.Montant)reader["valueRevAnC"].Cast<double>();
                            }
                            _LogDAO.Fill(detail.Log, LogType.Detail, detail.InstanceID);
                        }
                    }

                    #endregion

                    #endregion
                }

                #region Regularisations

                #region RegulAutoSetting

                // This loop runs one query per setting, keyed by the setting's Tag passed as
                // @LigneID. Only the first row read counts, and a setting with no stored row keeps
                // its current Enabled value.
                foreach (RegulAutoSetting setting in _RegulProvider.Items)
                {
                    // A fresh command is created for each setting, so the parameter added for one
                    // setting is never present on the command used for the next.
                    using (var command = databaseManagerProvider.CreateCommand(SELECT_ECRITURE_AUTO_SETTING))
                    using (var reader = command.AddParameter("@LigneID", setting.Tag).ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            setting.Enabled = reader["Enabled"].Cast<bool>();
                        }
                    }
                }

                #endregion

                #region ecritures automatiques

                #region Informations Automatiques

                // Descriptions of automatic entries are matched by ecritureAutomatiqueType to
                // EcritureAutomatique objects already in chiffrier.Ecritures. This pass never
                // creates automatic entries, and a row whose type has no matching entry is
                // skipped.
                using (var command = databaseManagerProvider.CreateCommand(SELECT_ECRITURES_AUTO))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // FirstOrDefault takes the first entry of the row's type, so if several
                        // entries share that type only the first receives the description.
                        IEcriture ecriture =
                            chiffrier.Ecritures.FirstOrDefault(e => e is EcritureAutomatique && ((EcritureAutomatique)e).EcritureAutomatiqueType == reader["ecritureAutomatiqueType"].Cast<EcritureAutomatiqueType>());
                        if (ecriture != null)
                        {
                            ecriture.Description = reader["description"].Cast<string>();
                        }
                    }
                }

                // Automatic entry lines overwrite the input amounts on lines that already exist in
                // the automatic entries; they never add lines.
                using (var command = databaseManagerProvider.CreateCommand(SELECT_LIGNES_ECRITURE_AUTO))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Single requires exactly one automatic entry of the row's type. With none
                        // or several, LINQ throws InvalidOperationException, and because this call
                        // sits outside the try below, that exception ends Load.
                        IEcriture ecriture =
                            chiffrier.Ecritures.Single(e => e is EcritureAutomatique && ((EcritureAutomatique)e).EcritureAutomatiqueType == (reader["ecritureAutomatiqueType"]).Cast<EcritureAutomatiqueType>());
                        IRegularisable target = null;

                        // targetType decides how targetId is read. A value not listed in this
                        // switch leaves target null.
                        switch (reader["targetType"].Cast<LigneEcritureTarget>())
                        {
                            case LigneEcritureTarget.Ligne:
                                // EcritureAutoToDB stores a line by its NoLigne, not by a Guid.
                                target = (IRegularisable)chiffrier.Lignes[reader["targetId"].ToString()];
                                break;
                            case LigneEcritureTarget.SousLigne:
                                // Sub-line and detail targets are stored as Guid text and parsed
                                // with new Guid, which throws FormatException on text that is not
                                // a Guid. This parsing sits outside the try below.
                                target = (IRegularisable)sousLigneIdRepository[new Guid(reader["targetId"].ToString())];
                                break;
                            case LigneEcritureTarget.Detail:
                                target = detailIdRepository[new Guid(reader["targetId"].ToString())];
                                break;
                        }

                        try
                        {
                            // The stored amounts go on the first line of the entry whose
                            // Regularisable equals the target. First throws when no line matches,
                            // and the catch turns that into a console message, skipping the row
                            // instead of aborting the load. Any other exception raised inside this
                            // block is handled the same way.
                            ILigneEcriture le = ecriture.LignesEcriture.First(l => l.Regularisable.Equals(target));
                            // A null debit or credit leaves the corresponding InputDebit or
                            // InputCredit as it was, rather than setting it to zero.
                            if (!DBNull.Value.Equals(reader["debit"]))
                                le.InputDebit = reader["debit"].Cast<double>();
                            if (!DBNull.Value.Equals(reader["credit"]))
                                le.InputCredit = reader["credit"].Cast<double>();
                        }
                        catch (Exception)
                        {
                            // The message goes to the console only. Nothing is recorded on the
                            // chiffrier, and the loop continues with the next row.
                            System.Console.WriteLine("Une ligne d'écriture automatique a été trouvée, mais ne correspond à aucune écriture");
                        }
                    }
                }

                #endregion

                #region Informations Courantes

                // Ordinary entries are created, not matched. Each row calls
                // chiffrier.Ecritures.Create for a new entry, and nothing here checks for an entry
                // that already exists.
                using (var command = databaseManagerProvider.CreateCommand(SELECT_ECRITURES))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        IEcriture ecriture = chiffrier.Ecritures.Create();
                        // Registration by id has to happen in this pass, before the entry-line
                        // pass, which finds each line's parent entry through ecritureIdRepository.
                        ecritureIdRepository.Register(reader["id"].Cast<Guid>(), ecriture);
                        // ecritureType is stored as an int and cast to EcritureType, and the
                        // renversement column sets IsReverse.
                        ecriture.EcritureType = (EcritureType)reader["ecritureType"].Cast<int>();
                        ecriture.IsReverse = reader["renversement"].Cast<bool>();
                        ecriture.Description = reader["description"].Cast<string>();
                    }
                }

                // Each ordinary entry line is attached to its parent entry, which is found by
                // ecritureId, and to a target resolved by Guid.
                using (var command = databaseManagerProvider.CreateCommand(SELECT_LIGNES_ECRITURE))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        IEcriture ecriture = ecritureIdRepository[reader["ecritureId"].Cast<Guid>()];
                        IRegularisable target = null;

                        // Unlike the automatic lines, every target kind here, Ligne included, is
                        // stored as a Guid and resolved through an id repository; lines use
                        // ligneIdRepository.
                        switch (reader["targetType"].Cast<LigneEcritureTarget>())
                        {
                            case LigneEcritureTarget.Detail:
                                target = detailIdRepository[reader["targetId"].Cast<Guid>()];
                                break;
                            case LigneEcritureTarget.SousLigne:
                                target = (IRegularisable)sousLigneIdRepository[reader["targetId"].Cast<Guid>()];
                                break;
                            case LigneEcritureTarget.Ligne:
                                target = (IRegularisable)ligneIdRepository[reader["targetId"].Cast<Guid>()];
                                break;
                        }

                        // A null target, whether from an unlisted targetType or from a repository
                        // that returned null, means the row is skipped and no line is created.
                        if (target != null)
                        {
                            // Null amounts count as zero here, unlike the automatic lines. A row
                            // with debit 150.0 and a null credit calls Create(target, 150.0, 0.0).
                            double debit = 0.0;
                            double credit = 0.0;

                            if (!DBNull.Value.Equals(reader["debit"]))
                                debit = reader["debit"].Cast<double>();

                            if (!DBNull.Value.Equals(reader["credit"]))
                                credit = reader["credit"].Cast<double>();

                            // One entry line is created per row, in the order the reader returns
                            // the rows.
                            ecriture.Create(target, debit, credit);                                        
                        }
                    }
                }

                #endregion

                #endregion

                #endregion
            }
        }
    }
}
