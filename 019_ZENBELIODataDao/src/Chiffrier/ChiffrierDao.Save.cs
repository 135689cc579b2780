/*
 * Writes a whole chiffrier to the database under nested locks, in a fixed order. Sections, lignes
 * and sous-lignes are written first, then each detail row with its log, then the automatic-entry
 * settings from the provider, and last the écritures. Details are reached through the IDetails
 * list on each sous-ligne, and the runtime element type of that list decides which INSERT_DETAIL_*
 * command and parameter set is used. Row ids come from detailIdRepository and
 * sousLigneIdRepository, looked up by the in-memory objects, so each detail and sous-ligne written
 * here must already have an entry there. Automatic écritures and user écritures are handed to two
 * separate writers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Serialization.Database;
using ZENBELIO.Data.Dao.Convertion;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Chiffrier.Regularisations.Automatique;
using Commons;

namespace ZENBELIO.Data.Dao.Chiffrier
{
	public partial class ChiffrierDao : IChiffrierDao	{



		/// <summary>
		/// Persists chiffrier and the automatic-entry settings of _RegulProvider. The order
		/// matters: detail rows refer to sous-ligne ids, so structure comes before details. Nothing
		/// in this method catches exceptions, so a failing command ends the save at that point and
		/// the rows already inserted are left as they are.
		/// </summary>
		public void Save(ZENBELIO.Data.Chiffrier.Chiffrier chiffrier, IRegulAutoProvider _RegulProvider)
		{
			// Serializes Save calls on the same DAO instance, along with any other member that
			// locks this. The id repositories and databaseManagerProvider below are therefore used
			// by one save at a time. The inner locks are always taken in the same order: this,
			// Lignes, SousLignes, then each details list. Any change should keep that order.
			lock (this)
			{
				// Sauvegarde de la structure du chiffrier
				this.saveSections(chiffrier.Sections);


				// Sauvegarder les lignes
				this.saveLignes(chiffrier.Lignes);

				// Sauvegarder les sous-lignes
				List<ISousLigne> sousLignes = new List<ISousLigne>();
				// Flattens the sous-lignes of every ligne into one list so that saveSousLignes
				// runs once for the whole chiffrier. For example, lignes with 2 and 3 sous-lignes
				// give a single list of 5, in ligne order.
				sousLignes.AddRange(chiffrier.Lignes.SelectMany(l => l.SousLignes));
				// Runs before any detail insert because every detail row binds @sousLigneId from
				// sousLigneIdRepository, looked up by its sous-ligne object.
				this.saveSousLignes(sousLignes);


				// Sauvegarder les détails et les logs associés
				lock (chiffrier.Lignes)
				{
					// Details are written ligne by ligne while the lock on chiffrier.Lignes is
					// held, so that lock lasts for every detail insert and log write below.
					foreach (ILigne ligne in chiffrier.Lignes)
					{
						// A new set for each ligne records the details lists already written for
						// that ligne. A list shared by several sous-lignes of the same ligne is
						// written only once. The set starts empty again for the next ligne, so a
						// list reached from two different lignes would be met again there.
						HashSet<IDetails> detailLists = new HashSet<IDetails>();
						// The sous-ligne collection stays locked while its details are walked.
						// This lock is nested inside the Lignes lock and must keep that position.
						lock (ligne.SousLignes)
						{
							foreach (ISousLigne sousLigne in ligne.SousLignes)
							{
								// The details list belongs to the sous-ligne. One list object can
								// hang off more than one sous-ligne, which is why the set above
								// exists.
								IDetails detailsList = sousLigne.Details;
								// A sous-ligne with no details list writes no detail rows and is
								// still kept by the earlier saveSousLignes call.
								if (detailsList == null) continue;
								// The list is locked while all of its rows and logs are written,
								// so nothing that also locks it can change it part-way through.
								lock (detailsList)
								{
									// Add returns false for a list already seen in this ligne, and
									// continue then skips it. For example, if sous-lignes A and B
									// share one list, its rows are written once with A's
									// sousLigneId and B writes nothing. Leaving by continue inside
									// the lock still releases it.
									if (!detailLists.Add(detailsList)) continue;

									#region Détails
									#region Détail par défaut

									// The else-if chain picks at most one branch for each list:
									// the first type test that matches wins. A list whose element
									// type matches none of the tests is skipped with no row and no
									// error. Every branch has the same shape: one insert command
									// per detail, built with a fresh command, then a save of that
									// detail's log.
									if (detailsList is IDetails<DetailDefault>)
									{
										// Each element is cast to the branch type by foreach. @id
										// is the detail's own id from detailIdRepository, and
										// @sousLigneId is the id of the sous-ligne currently being
										// walked.
										foreach (DetailDefault details in (IDetails<DetailDefault>)detailsList)
										{
											// A new command is created and disposed for every row.
											// Only the shared parameters and the branch's own
											// columns change from one branch to the next.
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_DEFAULT))
											{
												// The default row stores GL code, description, debit
												// and credit, plus the comparative debit and credit.
												// Description is bound as it stands here, while
												// several other branches pass it through
												// DbTypeConvertion.ToDbType.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@debit", DbTypeConvertion.ToDbType(details.Debit))
													.AddParameter("@credit", DbTypeConvertion.ToDbType(details.Credit))
													.AddParameter("@comparatif2Debit", DbTypeConvertion.ToDbType(((Detail)details).ComparatifDebit))
													.AddParameter("@comparatif2Credit", DbTypeConvertion.ToDbType(((Detail)details).ComparatifCredit))
													.ExecuteNonQuery();
											}
											// The log is saved only after its detail row was
											// inserted. It is keyed by the detail's InstanceID
											// with LogType.Detail, so if the insert throws, this
											// detail's log is never written.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail partie personnelle
									else if (detailsList is IDetails<DetailDefaultPartie>)
									{
										// Debit and credit are read through the DetailDefault
										// cast, and PartiePersonnelle is the only extra column
										// compared with the default row.
										foreach (DetailDefaultPartie details in (IDetails<DetailDefaultPartie>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_DEFAULT_PARTIE))
											{
												// This row has the same columns as the default row
												// plus @partiePersonnelle. Here the description goes
												// through ToDbType.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", DbTypeConvertion.ToDbType(((Detail)details).Description))
													.AddParameter("@debit", DbTypeConvertion.ToDbType(((DetailDefault)details).Debit))
													.AddParameter("@credit", DbTypeConvertion.ToDbType(((DetailDefault)details).Credit))
													.AddParameter("@partiePersonnelle", DbTypeConvertion.ToDbType(details.PartiePersonnelle))
													.AddParameter("@comparatif2Debit", DbTypeConvertion.ToDbType(((Detail)details).ComparatifDebit))
													.AddParameter("@comparatif2Credit", DbTypeConvertion.ToDbType(((Detail)details).ComparatifCredit))
													.ExecuteNonQuery();
											}
											// The log is written after the partie row, the same
											// way as in the default branch.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail circulation
									else if (detailsList is IDetails<DetailCirculation>)
									{
										// Circulation details add Depots and Cheques to the debit
										// and credit read through DetailDefault.
										foreach (DetailCirculation details in (IDetails<DetailCirculation>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_CIRCULATION))
											{
												// Unlike the two branches above, this row binds no
												// comparative debit or credit. Depots and Cheques go
												// to @depotsCirculation and @chequesCirculation.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", DbTypeConvertion.ToDbType(((Detail)details).Description))
													.AddParameter("@debit", DbTypeConvertion.ToDbType(((DetailDefault)details).Debit))
													.AddParameter("@credit", DbTypeConvertion.ToDbType(((DetailDefault)details).Credit))
													.AddParameter("@depotsCirculation", DbTypeConvertion.ToDbType(details.Depots))
													.AddParameter("@chequesCirculation", DbTypeConvertion.ToDbType(details.Cheques))
													.ExecuteNonQuery();
											}
											// The log is saved after the circulation row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail dette court terme
									else if (detailsList is IDetails<DetailDetteCourtTerme>)
									{
										// Short-term debt details keep debit and credit from
										// DetailDefault and add the authorized amount, rate,
										// renewal date and guarantee.
										foreach (DetailDetteCourtTerme details in (IDetails<DetailDetteCourtTerme>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_DETTE_COURT_TERME))
											{
												// TauxInteret and Garantie are bound without
												// ToDbType, while MontantAutorise and
												// DateRenouvellement are converted.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", DbTypeConvertion.ToDbType(((Detail)details).Description))
													.AddParameter("@debit", DbTypeConvertion.ToDbType(((DetailDefault)details).Debit))
													.AddParameter("@credit", DbTypeConvertion.ToDbType(((DetailDefault)details).Credit))
													.AddParameter("@montantAutorise", DbTypeConvertion.ToDbType(details.MontantAutorise))
													.AddParameter("@tauxInteret", details.TauxInteret)
													.AddParameter("@dateRenouvellement", DbTypeConvertion.ToDbType(details.DateRenouvellement))
													.AddParameter("@garantie", details.Garantie)
													.ExecuteNonQuery();
											}
											// The log is saved after the short-term debt row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail placement
									else if (detailsList is IDetails<DetailPlacement>)
									{
										// Placement details read their cost columns through the
										// DetailCout cast, for the prior-year cost, acquisition,
										// disposition cost and disposition.
										foreach (DetailPlacement details in (IDetails<DetailPlacement>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_PLACEMENT))
											{
												// @perteGain holds a value only when
												// IsPerteGainManual is true and is NULL otherwise.
												// For example, a PerteGain of 100 with
												// IsPerteGainManual false is stored as NULL. The
												// same rule is repeated in every DetailCout-based
												// branch below.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", DbTypeConvertion.ToDbType(((Detail)details).Description))
													.AddParameter("@coutAnP", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAnP))
													.AddParameter("@coutAcquisition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAcquisition))
													.AddParameter("@coutDisposition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutDisposition))
													.AddParameter("@disposition", DbTypeConvertion.ToDbType(((DetailCout)details).Disposition))
													.AddParameter("@perteGain", ((DetailCout)details).IsPerteGainManual ? DbTypeConvertion.ToDbType(((DetailCout)details).PerteGain) : DBNull.Value)
													.ExecuteNonQuery();
											}
											// The log is saved after the placement row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail placement avec court terme
									else if (detailsList is IDetails<DetailPlacementAvecCourtTerme>)
									{
										// This branch carries the same DetailCout columns as the
										// plain placement branch plus CourtTerme.
										foreach (DetailPlacementAvecCourtTerme details in (IDetails<DetailPlacementAvecCourtTerme>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_PLACEMENT_AVEC_COURT_TERME))
											{
												// @courtTerme is the only column not found in the
												// plain placement insert. PerteGain follows the same
												// manual-or-NULL rule.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", DbTypeConvertion.ToDbType(((Detail)details).Description))
													.AddParameter("@coutAnP", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAnP))
													.AddParameter("@coutAcquisition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAcquisition))
													.AddParameter("@coutDisposition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutDisposition))
													.AddParameter("@courtTerme", DbTypeConvertion.ToDbType(details.CourtTerme))
													.AddParameter("@disposition", DbTypeConvertion.ToDbType(((DetailCout)details).Disposition))
													.AddParameter("@perteGain", ((DetailCout)details).IsPerteGainManual ? DbTypeConvertion.ToDbType(((DetailCout)details).PerteGain) : DBNull.Value)
													.ExecuteNonQuery();
											}
											// The log is saved after the row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail placement parts
									else if (detailsList is IDetails<DetailPlacementParts>)
									{
										// Placement parts carry the DetailCout columns and
										// CourtTerme, plus federal and provincial taxed and
										// carried-forward amounts.
										foreach (DetailPlacementParts details in (IDetails<DetailPlacementParts>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_PLACEMENT_PARTS))
											{
												// Description is bound raw here. The four extra
												// columns @imposeFed, @imposeProv, @reportFed and
												// @reportProv each go through ToDbType.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@coutAnP", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAnP))
													.AddParameter("@coutAcquisition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAcquisition))
													.AddParameter("@coutDisposition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutDisposition))
													.AddParameter("@courtTerme", DbTypeConvertion.ToDbType(details.CourtTerme))
													.AddParameter("@disposition", DbTypeConvertion.ToDbType(((DetailCout)details).Disposition))
													.AddParameter("@perteGain", ((DetailCout)details).IsPerteGainManual ? DbTypeConvertion.ToDbType(((DetailCout)details).PerteGain) : DBNull.Value)
													.AddParameter("@imposeFed", DbTypeConvertion.ToDbType(details.ImposeFed))
													.AddParameter("@imposeProv", DbTypeConvertion.ToDbType(details.ImposeProv))
													.AddParameter("@reportFed", DbTypeConvertion.ToDbType(details.ReportFed))
													.AddParameter("@reportProv", DbTypeConvertion.ToDbType(details.ReportProv))
													.ExecuteNonQuery();
											}
											// The log is saved after the parts row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail placement avec juste valeur
									else if (detailsList is IDetails<DetailPlacementAvecJusteValeur>)
									{
										// This branch carries the DetailCout columns plus
										// JusteValeur.
										foreach (DetailPlacementAvecJusteValeur details in (IDetails<DetailPlacementAvecJusteValeur>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_PLACEMENT_AVEC_JUSTE_VALEUR))
											{
												// PerteGain again follows the manual-or-NULL rule,
												// and @justeValeur is the only column not found in
												// the plain placement row.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", DbTypeConvertion.ToDbType(((Detail)details).Description))
													.AddParameter("@coutAnP", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAnP))
													.AddParameter("@coutAcquisition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAcquisition))
													.AddParameter("@coutDisposition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutDisposition))
													.AddParameter("@justeValeur", DbTypeConvertion.ToDbType(details.JusteValeur))
													.AddParameter("@disposition", DbTypeConvertion.ToDbType(((DetailCout)details).Disposition))
													.AddParameter("@perteGain", ((DetailCout)details).IsPerteGainManual ? DbTypeConvertion.ToDbType(((DetailCout)details).PerteGain) : DBNull.Value)
													.ExecuteNonQuery();
											}
											// The log is saved after the row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail placement avec gain latent
									else if (detailsList is IDetails<DetailPlacementAvecGainLatent>)
									{
										// Gain-latent details are also
										// DetailPlacementAvecJusteValeur: JusteValeur is read
										// through that cast and GainsLatents is added.
										foreach (DetailPlacementAvecGainLatent details in (IDetails<DetailPlacementAvecGainLatent>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_PLACEMENT_AVEC_GAIN_LATENT))
											{
												// This row carries the DetailCout columns,
												// JusteValeur from the base cast, GainsLatents, then
												// disposition and the manual-or-NULL PerteGain.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@coutAnP", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAnP))
													.AddParameter("@coutAcquisition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAcquisition))
													.AddParameter("@coutDisposition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutDisposition))
													.AddParameter("@justeValeur", DbTypeConvertion.ToDbType(((DetailPlacementAvecJusteValeur)details).JusteValeur))
													.AddParameter("@gainsLatents", DbTypeConvertion.ToDbType(details.GainsLatents))
													.AddParameter("@disposition", DbTypeConvertion.ToDbType(((DetailCout)details).Disposition))
													.AddParameter("@perteGain", ((DetailCout)details).IsPerteGainManual ? DbTypeConvertion.ToDbType(((DetailCout)details).PerteGain) : DBNull.Value)
													.ExecuteNonQuery();
											}
											// The log is saved after the row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail stock agricole revente
									else if (detailsList is IDetails<DetailStockAgricoleRevente>)
									{
										// Resale farm stock carries three groups: the admissible
										// stock of DetailStock, the non-admissible stock of
										// DetailStockAgricole and its own resale stock. Each group
										// has a prior-year and a current-year value triple.
										foreach (DetailStockAgricoleRevente details in (IDetails<DetailStockAgricoleRevente>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_STOCK_AGRICOLE_REVENTE))
											{
												// Each quantity, price and value is nullable, and a
												// missing one is bound as DBNull.Value. Quantities
												// are bound as they stand, while prices and values
												// go through ToDbType. For example,
												// Precedent.Quantite null with Precedent.Prix 2.5
												// gives @qtAdmAnP = NULL and @prixAdmAnP = the
												// converted 2.5. That makes 18 such columns in
												// total.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@qtAdmAnP", ((DetailStock)details).Precedent.Quantite.HasValue ? ((DetailStock)details).Precedent.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixAdmAnP", ((DetailStock)details).Precedent.Prix.HasValue ? DbTypeConvertion.ToDbType(((DetailStock)details).Precedent.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueAdmAnP", ((DetailStock)details).Precedent.Valeur.HasValue ? DbTypeConvertion.ToDbType(((DetailStock)details).Precedent.Valeur.Value) : (object)DBNull.Value)
													.AddParameter("@qtAdmAnC", ((DetailStock)details).Courant.Quantite.HasValue ? ((DetailStock)details).Courant.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixAdmAnC", ((DetailStock)details).Courant.Prix.HasValue ? DbTypeConvertion.ToDbType(((DetailStock)details).Courant.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueAdmAnC", ((DetailStock)details).Courant.Valeur.HasValue ? DbTypeConvertion.ToDbType(((DetailStock)details).Courant.Valeur.Value) : (object)DBNull.Value)
													.AddParameter("@qtNAdmAnP", ((DetailStockAgricole)details).NonAdmPrecedent.Quantite.HasValue ? ((DetailStockAgricole)details).NonAdmPrecedent.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixNAdmAnP", ((DetailStockAgricole)details).NonAdmPrecedent.Prix.HasValue ? DbTypeConvertion.ToDbType(((DetailStockAgricole)details).NonAdmPrecedent.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueNAdmAnP", ((DetailStockAgricole)details).NonAdmPrecedent.Valeur.HasValue ? DbTypeConvertion.ToDbType(((DetailStockAgricole)details).NonAdmPrecedent.Valeur.Value) : (object)DBNull.Value)
													.AddParameter("@qtNAdmAnC", ((DetailStockAgricole)details).NonAdmCourant.Quantite.HasValue ? ((DetailStockAgricole)details).NonAdmCourant.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixNAdmAnC", ((DetailStockAgricole)details).NonAdmCourant.Prix.HasValue ? DbTypeConvertion.ToDbType(((DetailStockAgricole)details).NonAdmCourant.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueNAdmAnC", ((DetailStockAgricole)details).NonAdmCourant.Valeur.HasValue ? DbTypeConvertion.ToDbType(((DetailStockAgricole)details).NonAdmCourant.Valeur.Value) : (object)DBNull.Value)
													.AddParameter("@qtRevAnP", details.ReventePrecedent.Quantite.HasValue ? details.ReventePrecedent.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixRevAnP", details.ReventePrecedent.Prix.HasValue ? DbTypeConvertion.ToDbType(details.ReventePrecedent.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueRevAnP", details.ReventePrecedent.Valeur.HasValue ? DbTypeConvertion.ToDbType(details.ReventePrecedent.Valeur.Value) : (object)DBNull.Value)
													.AddParameter("@qtRevAnC", details.ReventeCourant.Quantite.HasValue ? details.ReventeCourant.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixRevAnC", details.ReventeCourant.Prix.HasValue ? DbTypeConvertion.ToDbType(details.ReventeCourant.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueRevAnC", details.ReventeCourant.Valeur.HasValue ? DbTypeConvertion.ToDbType(details.ReventeCourant.Valeur.Value) : (object)DBNull.Value)
													.ExecuteNonQuery();
											}
											// The log is saved after the resale stock row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail stock agricole
									else if (detailsList is IDetails<DetailStockAgricole>)
									{
										// Farm stock carries the admissible prior and current
										// triples read through DetailStock, plus the
										// non-admissible ones of its own, with no resale group.
										foreach (DetailStockAgricole details in (IDetails<DetailStockAgricole>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_STOCK_AGRICOLE))
											{
												// This uses the same null-to-DBNull rule as the
												// resale branch: quantities are raw, prices and
												// values are converted. It binds 12 nullable
												// columns.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@qtAdmAnP", ((DetailStock)details).Precedent.Quantite.HasValue ? ((DetailStock)details).Precedent.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixAdmAnP", ((DetailStock)details).Precedent.Prix.HasValue ? DbTypeConvertion.ToDbType(((DetailStock)details).Precedent.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueAdmAnP", ((DetailStock)details).Precedent.Valeur.HasValue ? DbTypeConvertion.ToDbType(((DetailStock)details).Precedent.Valeur.Value) : (object)DBNull.Value)
													.AddParameter("@qtAdmAnC", ((DetailStock)details).Courant.Quantite.HasValue ? ((DetailStock)details).Courant.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixAdmAnC", ((DetailStock)details).Courant.Prix.HasValue ? DbTypeConvertion.ToDbType(((DetailStock)details).Courant.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueAdmAnC", ((DetailStock)details).Courant.Valeur.HasValue ? DbTypeConvertion.ToDbType(((DetailStock)details).Courant.Valeur.Value) : (object)DBNull.Value)
													.AddParameter("@qtNAdmAnP", details.NonAdmPrecedent.Quantite.HasValue ? details.NonAdmPrecedent.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixNAdmAnP", details.NonAdmPrecedent.Prix.HasValue ? DbTypeConvertion.ToDbType(details.NonAdmPrecedent.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueNAdmAnP", details.NonAdmPrecedent.Valeur.HasValue ? DbTypeConvertion.ToDbType(details.NonAdmPrecedent.Valeur.Value) : (object)DBNull.Value)
													.AddParameter("@qtNAdmAnC", details.NonAdmCourant.Quantite.HasValue ? details.NonAdmCourant.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixNAdmAnC", details.NonAdmCourant.Prix.HasValue ? DbTypeConvertion.ToDbType(details.NonAdmCourant.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueNAdmAnC", details.NonAdmCourant.Valeur.HasValue ? DbTypeConvertion.ToDbType(details.NonAdmCourant.Valeur.Value) : (object)DBNull.Value)
													.ExecuteNonQuery();
											}
											// The log is saved after the farm stock row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail stock
									else if (detailsList is IDetails<DetailStock>)
									{
										// Plain stock has a single prior-year and current-year
										// triple, bound to @qtAnP/@prixAnP/@valueAnP and
										// @qtAnC/@prixAnC/@valueAnC, without the Adm naming.
										foreach (DetailStock details in (IDetails<DetailStock>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_STOCK))
											{
												// Same nullable rule as the other stock branches: an
												// absent part of a triple becomes NULL.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@qtAnP", details.Precedent.Quantite.HasValue ? details.Precedent.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixAnP", details.Precedent.Prix.HasValue ? DbTypeConvertion.ToDbType(details.Precedent.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueAnP", details.Precedent.Valeur.HasValue ? DbTypeConvertion.ToDbType(details.Precedent.Valeur.Value) : (object)DBNull.Value)
													.AddParameter("@qtAnC", details.Courant.Quantite.HasValue ? details.Courant.Quantite.Value : (object)DBNull.Value)
													.AddParameter("@prixAnC", details.Courant.Prix.HasValue ? DbTypeConvertion.ToDbType(details.Courant.Prix.Value) : (object)DBNull.Value)
													.AddParameter("@valueAnC", details.Courant.Valeur.HasValue ? DbTypeConvertion.ToDbType(details.Courant.Valeur.Value) : (object)DBNull.Value)
													.ExecuteNonQuery();
											}
											// The log is saved after the stock row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail immobilisation
									else if (detailsList is IDetails<DetailImmobilisation>)
									{
										// Fixed-asset details combine a rate, the DetailCout
										// columns, depreciation amounts, the amount disbursed and
										// the acquisition date.
										foreach (DetailImmobilisation details in (IDetails<DetailImmobilisation>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_IMMOBILISATION))
											{
												// The rate is split into its value and a TauxType
												// stored as an int. @ammDepense is filled only when
												// IsAmmDepenseManual() returns true and is NULL
												// otherwise, like @perteGain with IsPerteGainManual.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@tauxValue", details.Taux.Taux)
													.AddParameter("@tauxType", details.Taux.TauxType.Cast<int>())
													.AddParameter("@coutAnP", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAnP))
													.AddParameter("@coutAcquisition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutAcquisition))
													.AddParameter("@coutDisposition", DbTypeConvertion.ToDbType(((DetailCout)details).CoutDisposition))
													.AddParameter("@ammSoldeAnP", DbTypeConvertion.ToDbType(details.AmmSoldeAnP))
													.AddParameter("@ammDepense", details.IsAmmDepenseManual() ? DbTypeConvertion.ToDbType(details.AmmDepense) : DBNull.Value)
													.AddParameter("@ammDisposition", DbTypeConvertion.ToDbType(details.AmmDisposition))
													.AddParameter("@disposition", DbTypeConvertion.ToDbType(((DetailCout)details).Disposition))
													.AddParameter("@perteGain", ((DetailCout)details).IsPerteGainManual ? DbTypeConvertion.ToDbType(((DetailCout)details).PerteGain) : DBNull.Value)
													.AddParameter("@montantDecaisse", DbTypeConvertion.ToDbType(details.MontantDecaisse))
													.AddParameter("@dateAcquisition", DbTypeConvertion.ToDbType(details.DateAcquisition))
													.ExecuteNonQuery();
											}
											// The log is saved after the fixed-asset row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail dette long terme
									else if (detailsList is IDetails<DetailDetteLongTerme>)
									{
										// Long-term debt rows can be followed by a loan row in
										// INSERT_EMPRUNT, which is linked to the detail by the
										// same detail id.
										foreach (DetailDetteLongTerme details in (IDetails<DetailDetteLongTerme>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_DETTE_LONG_TERME))
											{
												// CapitalPortionCT1..CT5 are stored as
												// @portion1..@portion5. ReporterNewEmpruntAuFt is
												// bound without conversion to
												// @reporterNewEmpruntAuFlux.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@soldeAnP", DbTypeConvertion.ToDbType(details.SoldeAnP))
													.AddParameter("@newEmprunt", DbTypeConvertion.ToDbType(details.NewEmprunt))
													.AddParameter("@capitalRembourse", DbTypeConvertion.ToDbType(details.CapitalRembourse))
													.AddParameter("@interetCapitaliseNew", DbTypeConvertion.ToDbType(details.InteretCapitaliseNew))
													.AddParameter("@renegociable", DbTypeConvertion.ToDbType(details.Renegociable))
													.AddParameter("@portion1", DbTypeConvertion.ToDbType(details.CapitalPortionCT1))
													.AddParameter("@portion2", DbTypeConvertion.ToDbType(details.CapitalPortionCT2))
													.AddParameter("@portion3", DbTypeConvertion.ToDbType(details.CapitalPortionCT3))
													.AddParameter("@portion4", DbTypeConvertion.ToDbType(details.CapitalPortionCT4))
													.AddParameter("@portion5", DbTypeConvertion.ToDbType(details.CapitalPortionCT5))
													.AddParameter("@reporterNewEmpruntAuFlux", details.ReporterNewEmpruntAuFt)
													.ExecuteNonQuery();
											}
											// A loan row is written only when Emprunt is set, and
											// always after the detail row it refers to. Its
											// parameter names carry no @ prefix, unlike the detail
											// inserts. Frequence is stored as its int value.
											if (details.Emprunt != null)
											{
												using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_EMPRUNT))
												{
													cmd
														.AddParameter("detailId", detailIdRepository[details])
														.AddParameter("dateEmprunt", DbTypeConvertion.ToDbType(details.Emprunt.DateEmprunt))
														.AddParameter("datePremierVersement", DbTypeConvertion.ToDbType(details.Emprunt.DatePremierVersement))
														.AddParameter("capitalEmprunte", details.Emprunt.CapitalEmprunte)
														.AddParameter("tauxInteret", details.Emprunt.Taux)
														.AddParameter("frequence", (int)details.Emprunt.Frequence)
														.AddParameter("duree", details.Emprunt.DureeMois)
														.AddParameter("capitalFin", details.Emprunt.CapitalFutur)
														.ExecuteNonQuery();
												}
											}
											// The log comes after both the detail row and any loan
											// row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail apport reporté
									else if (detailsList is IDetails<DetailApportReporte>)
									{
										foreach (DetailApportReporte details in (IDetails<DetailApportReporte>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_APPORT_REPORTE))
											{
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@soldeAnP", DbTypeConvertion.ToDbType(details.SoldeAnP))
													.AddParameter("@newApport", DbTypeConvertion.ToDbType(details.NewApport))
													.AddParameter("@amortissement", DbTypeConvertion.ToDbType(details.Amortissement))
													.AddParameter("@portionCourtTerme", DbTypeConvertion.ToDbType(details.PortionCourtTerme))
													.ExecuteNonQuery();
											}
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail obligation
									else if (detailsList is IDetails<DetailObligation>)
									{
										// Obligation details are also DetailDetteLongTerme: the
										// debt columns are read through that cast, and an "other"
										// portion plus interest portions are added.
										foreach (DetailObligation details in (IDetails<DetailObligation>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_OBLIGATION))
											{
												// The capital portions are named @capitalPortion1..5
												// here instead of @portion1..5, and are followed by
												// @capitalPortionAutre and the six interest portions
												// @interetPortion1..5 and @interetPortionAutre.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@soldeAnP", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).SoldeAnP))
													.AddParameter("@newEmprunt", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).NewEmprunt))
													.AddParameter("@capitalRembourse", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).CapitalRembourse))
													.AddParameter("@interetCapitaliseNew", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).InteretCapitaliseNew))
													.AddParameter("@renegociable", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).Renegociable))
													.AddParameter("@capitalPortion1", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).CapitalPortionCT1))
													.AddParameter("@capitalPortion2", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).CapitalPortionCT2))
													.AddParameter("@capitalPortion3", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).CapitalPortionCT3))
													.AddParameter("@capitalPortion4", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).CapitalPortionCT4))
													.AddParameter("@capitalPortion5", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).CapitalPortionCT5))
													.AddParameter("@capitalPortionAutre", DbTypeConvertion.ToDbType(details.CapitalPortionCTAutre))
													.AddParameter("@interetPortion1", DbTypeConvertion.ToDbType(details.InteretPortionCT1))
													.AddParameter("@interetPortion2", DbTypeConvertion.ToDbType(details.InteretPortionCT2))
													.AddParameter("@interetPortion3", DbTypeConvertion.ToDbType(details.InteretPortionCT3))
													.AddParameter("@interetPortion4", DbTypeConvertion.ToDbType(details.InteretPortionCT4))
													.AddParameter("@interetPortion5", DbTypeConvertion.ToDbType(details.InteretPortionCT5))
													.AddParameter("@interetPortionAutre", DbTypeConvertion.ToDbType(details.InteretPortionCTAutre))
													.ExecuteNonQuery();
											}
											// The same optional loan row as in the long-term debt
											// branch is written, with the Emprunt read through the
											// DetailDetteLongTerme cast and the same detail id.
											if (((DetailDetteLongTerme)details).Emprunt != null)
											{
												using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_EMPRUNT))
												{
													cmd
														.AddParameter("detailId", detailIdRepository[details])
														.AddParameter("dateEmprunt", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).Emprunt.DateEmprunt))
														.AddParameter("datePremierVersement", DbTypeConvertion.ToDbType(((DetailDetteLongTerme)details).Emprunt.DatePremierVersement))
														.AddParameter("capitalEmprunte", ((DetailDetteLongTerme)details).Emprunt.CapitalEmprunte)
														.AddParameter("tauxInteret", ((DetailDetteLongTerme)details).Emprunt.Taux)
														.AddParameter("frequence", (int)((DetailDetteLongTerme)details).Emprunt.Frequence)
														.AddParameter("duree", ((DetailDetteLongTerme)details).Emprunt.DureeMois)
														.AddParameter("capitalFin", ((DetailDetteLongTerme)details).Emprunt.CapitalFutur)
														.ExecuteNonQuery();
												}
											}
											// The log is saved after the obligation row and any
											// loan row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail actions rachetables
									else if (detailsList is IDetails<DetailActionsRachetables>)
									{
										// Redeemable shares carry the DetailActions columns plus
										// five portions CT1..CT5.
										foreach (DetailActionsRachetables details in (IDetails<DetailActionsRachetables>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_ACTIONS_RACHETABLES))
											{
												// Rachetees, Emises and ValeurUnitaire are read
												// through the DetailActions cast. Nbr is bound raw,
												// and CT1..CT5 go to @portion1..@portion5.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@rachetees", DbTypeConvertion.ToDbType(((DetailActions)details).Rachetees))
													.AddParameter("@emises", DbTypeConvertion.ToDbType(((DetailActions)details).Emises))
													.AddParameter("@valeurUnitaire", DbTypeConvertion.ToDbType(((DetailActions)details).ValeurUnitaire))
													.AddParameter("@nbr", ((DetailActions)details).Nbr)
													.AddParameter("@portion1", DbTypeConvertion.ToDbType(details.CT1))
													.AddParameter("@portion2", DbTypeConvertion.ToDbType(details.CT2))
													.AddParameter("@portion3", DbTypeConvertion.ToDbType(details.CT3))
													.AddParameter("@portion4", DbTypeConvertion.ToDbType(details.CT4))
													.AddParameter("@portion5", DbTypeConvertion.ToDbType(details.CT5))
													.ExecuteNonQuery();
											}
											// The log is saved after the redeemable shares row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#region Détail actions
									else if (detailsList is IDetails<DetailActions>)
									{
										// Plain share details carry redeemed, issued, unit value
										// and count, with no portions.
										foreach (DetailActions details in (IDetails<DetailActions>)detailsList)
										{
											using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(ChiffrierDao.INSERT_DETAIL_ACTIONS))
											{
												// Nbr is bound raw, while the three amounts go
												// through ToDbType.
												cmd
													.AddParameter("@id", detailIdRepository[details])
													.AddParameter("@instanceID", ((Detail)details).InstanceID)
													.AddParameter("@sousLigneId", sousLigneIdRepository[sousLigne])
													.AddParameter("@codeGL", ((Detail)details).CodeGL)
													.AddParameter("@description", ((Detail)details).Description)
													.AddParameter("@rachetees", DbTypeConvertion.ToDbType(details.Rachetees))
													.AddParameter("@emises", DbTypeConvertion.ToDbType(details.Emises))
													.AddParameter("@valeurUnitaire", DbTypeConvertion.ToDbType(details.ValeurUnitaire))
													.AddParameter("@nbr", details.Nbr)
													.ExecuteNonQuery();
											}
											// The log is saved after the shares row.
											this._LogDAO.Save(((Detail)details).Log, LogType.Detail, ((Detail)details).InstanceID);
										}
									}
									#endregion
									#endregion
								}
							}
						}
					}
				}



				// Sauvegarde des paramètres d'écritures automatiques
				if (_RegulProvider.Items != null)
					lock (_RegulProvider.Items)
						foreach (RegulAutoSetting item in _RegulProvider.Items)
						{
							// Settings are saved only when _RegulProvider.Items is not null, and
							// the Items collection stays locked while it is walked. Each
							// RegulAutoSetting becomes one row, with its Tag as @LigneID and its
							// Enabled flag.
							using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(INSERT_ECRITURE_AUTO_SETTING))
							{
								// Only the Tag and the Enabled flag are stored for each setting.
								cmd
									.AddParameter("@LigneID", item.Tag)
									.AddParameter("@Enabled", item.Enabled)

									.ExecuteNonQuery();
							}
						}


				// Sauvegarde des écritures
				if (null != chiffrier.Ecritures)
					lock (chiffrier.Ecritures)
						foreach (IEcriture ecriture in chiffrier.Ecritures)
						{
							// Écritures are split by runtime type. An EcritureAutomatique goes to
							// EcritureAutoToDB. Any other IEcriture goes to EcritureUserToDB,
							// which also receives the chiffrier. Nothing is written when
							// chiffrier.Ecritures is null.
							if (ecriture is EcritureAutomatique)
								this.EcritureAutoToDB(ecriture.Cast<EcritureAutomatique>());
							else this.EcritureUserToDB(chiffrier, ecriture);
						}

			}
		}

	}

}
