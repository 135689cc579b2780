/*
 * Copies an old client's worksheet into the new worksheet and fiscal schedules as conversion stage
 * "3". Execute first indexes the old data: it maps each old internal line number to its displayed
 * number, then groups debts, investments, stocks and fixed-asset records by displayed number,
 * splitting asset records by type and displayed-number range. It then fills matching sections and
 * walks every new line through chiffrierMapping to pull in its old lines. From those it builds
 * sub-lines and details and reconciles totals against the old balances. SousLigneAcImmo sub-lines
 * are filled in a second pass, and the four capital-cost schedules last, from the grouped asset
 * records.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENBELIO.Core.Managers;

using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Data.Entreprises.Clients;
using IChiffrierBase = ZENBELIO.Data.Chiffrier.IChiffrier;

using Chiffrier;
using Ligne = Chiffrier.Ligne;

using ZENBELIO.Data.Fiscal;

using ZENBELIO.Tools.Converter.Converters;
using Mandat = ZENBELIO.Data.Entreprises.Clients.Mandats.TypeComptabilite;


namespace ZENBELIO.Tools.Converter.ConversionStages.Client {
    /// <summary>
    /// Holds no state besides the three managers, so each Execute call writes into whatever
    /// chiffrier and schedules those managers expose at the time of the call.
    /// </summary>
    public class ClientStage3 : IClientConversionStage {

        /// <summary>
        /// Supplies the target worksheet; Execute reads its Chiffrier once at the start and writes
        /// into it.
        /// </summary>
        private readonly IChiffrierManager chiffrierManager;
        /// <summary>
        /// Read only for the mandate's accounting type, which decides whether amounts go to
        /// balance-verification or operation columns.
        /// </summary>
        private readonly IEntrepriseClientManager entrepriseClientManager;
        /// <summary>
        /// Source of the four schedules filled at the end and of the depreciation categories that
        /// ConvertTo looks up by Id.
        /// </summary>
        private readonly IFiscalManager fiscalManager;

        /// <summary>
        /// Each dependency is checked here, so a missing one fails at construction rather than
        /// partway through Execute.
        /// </summary>
        public ClientStage3(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager, IFiscalManager fiscalManager) {
            if (chiffrierManager == null)
                throw new ArgumentNullException("chiffrierManager");
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");
            if (fiscalManager == null)
                throw new ArgumentNullException("fiscalManager");

            this.chiffrierManager = chiffrierManager;
            this.fiscalManager = fiscalManager;
            this.entrepriseClientManager = entrepriseClientManager;
        }

        /// <summary>
        /// Constant stage identifier required by IClientConversionStage.
        /// </summary>
        public string Stage {
            get { return "3"; }
        }

        /// <summary>
        /// reporter may be null. GetMapping's result is used without a null check, and
        /// chiffrierMapping receives RegisterMap calls that tie old lines to the sub-lines created
        /// here.
        /// </summary>
        public void Execute(ConvertOptions convertOptions, global::Client.Client clientOld, global::Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld, ChiffrierMapping chiffrierMapping, EtatMapping etatMapping, IStatusReporter reporter) {
            IChiffrierBase chiffrier = chiffrierManager.Chiffrier;

            // Keyed by internal NoLigne; ToDictionary throws if two old lines share a NoLigne.
            // Every lookup below that uses the indexer also throws if a record names a NoLigne
            // absent here; stocks are the only exception.
            var noLigneAffiches = clientOld.chiffrier.Items.ToDictionary(l => l.NoLigne, l => l.NoLigneAffiche);

            // Each group key is the displayed number of the record's line, so later lookups use
            // ligneOld.NoLigneAffiche rather than NoLigne.
            var dettes = BuildList(() => clientOld.chiffrier.Dettes.Items, d => noLigneAffiches[d.NoLigne]);
            var placements = BuildList(() => clientOld.chiffrier.Placements.Items, p => noLigneAffiches[p.NoLigne]);
            // Stocks tolerate an unknown NoLigne by falling back to the stock's own
            // NoLigneAffiche.
            var stocks = BuildList(() => clientOld.chiffrier.Stocks.Items, s => {
                int nolAffiche;
                if (noLigneAffiches.TryGetValue(s.NoLigne, out nolAffiche)) {
                    return nolAffiche;
                }

                return s.NoLigneAffiche;
            });
            // Type 1 records with a non-zero NoLigne feed two places: the federal detail path in
            // the main loop (Details) and the second pass over their NoLigneTravail2 (Items).
            var immobilisationsFed = BuildList(() => clientOld.chiffrier.Immobilisations.Details.Where(i => i.Type == 1 && i.NoLigne != 0), i => noLigneAffiches[i.NoLigne]);
            var immobilisationsFedAchat = BuildList(() => clientOld.chiffrier.Immobilisations.Items.Where(i => i.Type == 1 && i.NoLigne != 0), i => noLigneAffiches[i.NoLigne]);
            // Type 2 records are split by displayed number: strictly between 17500 and 80000 goes
            // to the Cat groups, above 80000 to the Loc groups. A displayed number of exactly
            // 80000, or of at most 17500, lands in neither. For example, 25000 is Cat and 81000 is
            // Loc.
            var immobilisationsFedCat = BuildList(() => clientOld.chiffrier.Immobilisations.Details.Where(i => i.Type == 2 && noLigneAffiches[i.NoLigne] < 80000 && noLigneAffiches[i.NoLigne] > 17500), i => noLigneAffiches[i.NoLigne]);
            var immobilisationsFedCatAchat = BuildList(() => clientOld.chiffrier.Immobilisations.Items.Where(i => i.Type == 2 && noLigneAffiches[i.NoLigne] < 80000 && noLigneAffiches[i.NoLigne] > 17500), i => noLigneAffiches[i.NoLigne]);
            var immobilisationsFedLoc = BuildList(() => clientOld.chiffrier.Immobilisations.Details.Where(i => i.Type == 2 && noLigneAffiches[i.NoLigne] > 80000), i => noLigneAffiches[i.NoLigne]);
            var immobilisationsFedLocAchat = BuildList(() => clientOld.chiffrier.Immobilisations.Items.Where(i => i.Type == 2 && noLigneAffiches[i.NoLigne] > 80000), i => noLigneAffiches[i.NoLigne]);

            // Same split for type 3, feeding the provincial schedules. In ConvertCedule the
            // Details groups serve schedule items that show detail, and the Items groups serve the
            // others.
            var immobilisationsProCat = BuildList(() => clientOld.chiffrier.Immobilisations.Details.Where(i => i.Type == 3 && noLigneAffiches[i.NoLigne] < 80000 && noLigneAffiches[i.NoLigne] > 17500), i => noLigneAffiches[i.NoLigne]);
            var immobilisationsProCatAchat = BuildList(() => clientOld.chiffrier.Immobilisations.Items.Where(i => i.Type == 3 && noLigneAffiches[i.NoLigne] < 80000 && noLigneAffiches[i.NoLigne] > 17500), i => noLigneAffiches[i.NoLigne]);
            var immobilisationsProLoc = BuildList(() => clientOld.chiffrier.Immobilisations.Details.Where(i => i.Type == 3 && noLigneAffiches[i.NoLigne] > 80000), i => noLigneAffiches[i.NoLigne]);
            var immobilisationsProLocAchat = BuildList(() => clientOld.chiffrier.Immobilisations.Items.Where(i => i.Type == 3 && noLigneAffiches[i.NoLigne] > 80000), i => noLigneAffiches[i.NoLigne]);

            if (reporter != null) {
                reporter.SetStatus("Conversion du chiffrier");
            }

            // Old type 10 items become section names by multiplying NoLigne by 10, so old 1234
            // fills section "12340". Sections with no such name in the new chiffrier are skipped.
            foreach (var sectionOld in clientOld.chiffrier.Items.Where(l => l.Type == 10)) {
                string sectionName = (sectionOld.NoLigne * 10).ToString();
                if (chiffrier.Sections.Contains(sectionName)) {
                    ChiffrierConverter.Fill(chiffrier.Sections[sectionName], sectionOld);
                }
            }

            foreach(var ligneNew in chiffrier.Lignes) {

                // Every new line is driven from its mapping. mapping.NoLigne, not
                // ligneNew.NoLigne, selects the old displayed numbers to pull in, and one new line
                // can gather several old lines.
                var mapping = chiffrierMapping.GetMapping(ligneNew.NoLigne);

                var oldLignes = chiffrierMapping.GetLignes(mapping.NoLigne);
                foreach (var nol in oldLignes) {
                    int old = nol;

                    if(old == 33050 || old == 330500 || old == 338100) {
                        System.Console.WriteLine("Found it");
                    }

                    // Old lines are matched on their displayed number, since that is what
                    // GetLignes returns.
                    Ligne ligneOld = clientOld.chiffrier.Items.FirstOrDefault(l => l.NoLigneAffiche == old);
                    if (ligneOld == null) {

                        // When old 330500 has no line, the old line displayed as 33050 is used in
                        // its place.
                        if(old == 330500) {
                            old = 338100;
                            ligneOld = clientOld.chiffrier.Items.FirstOrDefault(l => l.NoLigneAffiche == 33050);
                        }

                        if (ligneOld == null) {
                            continue;
                        }
                    }
                    if (!ShouldTransfer(ligneOld)) {
                        continue;
                    }

                    // Lines handled by ManageSpecialCase are filled there and skip all detail
                    // handling. When it returns false, the line goes through the normal path.
                    if (ManageSpecialCase(ligneOld, chiffrier, chiffrierMapping)) {
                        continue;
                    }

                    // Set to false as soon as any debt, federal asset, investment or stock record
                    // exists for the old line, even an empty asset record. While it stays true,
                    // the old line's generic details are copied instead.
                    bool detailVide = true;
                    ISousLigne sousLigne = null;
                    // When the mapping turns details into sub-lines, no sub-line is chosen and
                    // sousLigne stays null. Only the stock step below runs, and it fills ligneNew
                    // directly.
                    if (!mapping.DetailsAsSousLignes) {
                        // Lines flagged LigneACImmo are left to the second pass after this loop,
                        // which fills their SousLigneAcImmo.
                        if (ligneOld.LigneACImmo) {
                            continue;
                        }
                        // A new sub-line named after the old label is created only when the
                        // mapping asks for it and the line allows dynamic sub-lines. Otherwise
                        // everything lands in the first existing sub-line, so several old lines
                        // mapped to it are filled into the same sub-line.
                        sousLigne = (mapping.UserSousLigne && ligneNew.AllowDynamic) ? ligneNew.CreateSousLigne(ligneOld.Libelle) : ligneNew.SousLignes.First();
                        sousLigne.CodeGL = ligneOld.CodeClient;
                        chiffrierMapping.RegisterMap(ligneOld, sousLigne);

                        // The flag passed is true only for a balance-verification mandate.
                        ChiffrierConverter.Fill(sousLigne, ligneOld, entrepriseClientManager.EntrepriseClient.Mandat.TypeComptabilite == Mandat.Balance_Verification, mapping.ConvertIfNotZero);

                        List<Chiffrier.Dette> dettesForLigneOld;
                        IEnumerable<Chiffrier.Dette> ieiDettesForLigneOld = dettes.TryGetValue(ligneOld.NoLigneAffiche, out dettesForLigneOld) ? dettesForLigneOld : Enumerable.Empty<Chiffrier.Dette>();
                        foreach (var detteOld in ieiDettesForLigneOld) {
                            detailVide = false;
                            // CreateDetail decides the detail kind for this sub-line. A null
                            // result is ignored, while a non-null kind other than the two debt
                            // kinds throws.
                            IDetail detail = sousLigne.Details.CreateDetail();

                            if (detail is DetailObligation) {
                                ChiffrierConverter.Fill((DetailObligation)detail, ligneOld, detteOld);
                            } else if (detail is DetailDetteLongTerme) {
                                ChiffrierConverter.Fill((DetailDetteLongTerme)detail, ligneOld, detteOld);
                            } else if (detail != null) {
                                throw new ArgumentException("Détail non supporté");
                            }
                        }
                      
                        List<Chiffrier.Immobilisation> immosForLigneOld;
                        IEnumerable<Chiffrier.Immobilisation> ieiImmosForLigneOld = immobilisationsFed.TryGetValue(ligneOld.NoLigneAffiche, out immosForLigneOld) ? immosForLigneOld : Enumerable.Empty<Chiffrier.Immobilisation>();
                        foreach (var immoOld in ieiImmosForLigneOld) {
                            detailVide = false;
                            // Empty records still clear detailVide before being skipped. A line
                            // whose only records are empty asset records therefore gets neither
                            // asset details nor copied generic details.
                            if (immoOld.EstVide()) {
                                continue;
                            }
                            IDetail detail = sousLigne.Details.CreateDetail();

                            if (detail is DetailImmobilisation) {
                                ChiffrierConverter.Fill((DetailImmobilisation)detail, ligneOld, immoOld);
                            }
                            else if (detail != null) {
                                throw new ArgumentException("Détail non supporté");
                            }
                        }

                        List<Chiffrier.Placement> placementsForLigneOld;
                        IEnumerable<Chiffrier.Placement> ieiPlacementsForLigneOld = placements.TryGetValue(ligneOld.NoLigneAffiche, out placementsForLigneOld) ? placementsForLigneOld : Enumerable.Empty<Chiffrier.Placement>();
                        foreach (var placementOld in ieiPlacementsForLigneOld) {
                            detailVide = false;
                            IDetail detail = sousLigne.Details.CreateDetail();

                            DetailPlacementAvecGainLatent pgl;
                            DetailPlacementAvecJusteValeur pjv;
                            DetailPlacementAvecCourtTerme pct;
                            DetailPlacement p;

                            // The first cast that succeeds picks the Fill overload, so this order
                            // decides which one runs for a detail matching several of these types.
                            // A detail matching none stays in the sub-line without being filled.
                            if ((pgl = detail as DetailPlacementAvecGainLatent) != null) {
                                ChiffrierConverter.Fill(pgl, ligneOld, placementOld);
                            } else if ((pjv = detail as DetailPlacementAvecJusteValeur) != null) {
                                ChiffrierConverter.Fill(pjv, ligneOld, placementOld);
                            } else if ((pct = detail as DetailPlacementAvecCourtTerme) != null) {
                                ChiffrierConverter.Fill(pct, ligneOld, placementOld);
                            } else if ((p = detail as DetailPlacement) != null) {
                                ChiffrierConverter.Fill(p, ligneOld, placementOld);
                            }
                        }
                    }

                    List<Chiffrier.Stock> stocksForLigneOld;
                    IEnumerable<Chiffrier.Stock> ieiStocksForLigneOld = stocks.TryGetValue(ligneOld.NoLigneAffiche, out stocksForLigneOld) ? stocksForLigneOld : Enumerable.Empty<Chiffrier.Stock>();
                    // Stocks are handled in both modes. With DetailsAsSousLignes the stock fills
                    // ligneNew itself; otherwise it becomes a detail of sousLigne.
                    foreach (var stockOld in ieiStocksForLigneOld) {
                        detailVide = false;
                        if(mapping.DetailsAsSousLignes) {
                            ChiffrierConverter.Fill(ligneNew, ligneOld, stockOld, entrepriseClientManager.EntrepriseClient.Mandat.TypeComptabilite == Mandat.Balance_Verification, mapping.ConvertIfNotZero);
                        } else {
                            IDetail detail = sousLigne.Details.CreateDetail();

                            DetailStockAgricoleRevente sar;
                            DetailStockAgricole sa;
                            DetailStock s;

                            if ((sar = detail as DetailStockAgricoleRevente) != null) {
                                ChiffrierConverter.Fill(sar, stockOld);
                            } else if ((sa = detail as DetailStockAgricole) != null) {
                                ChiffrierConverter.Fill(sa, stockOld);
                            } else if ((s = detail as DetailStock) != null) {
                                ChiffrierConverter.Fill(s, stockOld);
                            }
                        }
                    }

                    // Generic old details are copied only when no specific record was found above.
                    if (!mapping.DetailsAsSousLignes && detailVide) {
                        foreach (var detailOld in ligneOld.details) {
                            IDetail detail = sousLigne.Details.CreateDetail();

                            if (detail is DetailCirculation) {
                                ChiffrierConverter.Fill((DetailCirculation)detail, ligneOld, detailOld);
                            }
                            else if (detail is DetailActions) {
                                ChiffrierConverter.Fill((DetailActions)detail, ligneOld, detailOld);
                                // When the sub-line creates DetailActions, only the first old
                                // detail is converted.
                                break;
                            }
                            else if (detail is DetailDetteCourtTerme) {
                                ChiffrierConverter.Fill((DetailDetteCourtTerme)detail, ligneOld, detailOld);
                            }
                            else if (detail is DetailDefault) {
                                ChiffrierConverter.Fill((DetailDefault)detail, ligneOld, detailOld);
                            } else if (detail != null) {
                                // For an unsupported kind, the fresh detail is removed and the old
                                // detail's amounts are added to the balance-verification totals
                                // instead. This happens only when the old line's CourantDebit is
                                // non-zero; for example, debits of 40 and 60 on such a line add
                                // 100.
                                sousLigne.Details.Remove(detail);

                                if(detailOld.Debit != 0.0 && ligneOld.CourantDebit != 0.0) {
                                    sousLigne.BalanceVerificationDebit += (Data.Types.Montant)detailOld.Debit;
                                }
                                if (detailOld.Credit != 0.0 && ligneOld.CourantDebit != 0.0) {
                                    sousLigne.BalanceVerificationCredit += (Data.Types.Montant)detailOld.Credit;
                                }
                            }
                        }
                    }

                    // A null sousLigne (the DetailsAsSousLignes case) and other sub-line kinds
                    // skip this check.
                    if (sousLigne is SousLigneStandard || sousLigne is SousLigneUser) {
                        // Each total sums the bilan and operation amounts of all details. When it
                        // differs from the old balance, the balance-verification amount is set to
                        // that balance. For example, details debiting 90 against an old
                        // BalanceDebit of 100 set BalanceVerificationDebit to 100, replacing any
                        // amount accumulated above.
                        var bilanD = sousLigne.Details.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.BilanDebit + b.OperationDebit);
                        var bilanC = sousLigne.Details.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.BilanCredit + b.OperationCredit);

                        var balanceOldD = (Data.Types.Montant)ligneOld.BalanceDebit;
                        var balanceOldC = (Data.Types.Montant)ligneOld.BalanceCredit;

                        if(bilanD != balanceOldD) {
                            sousLigne.BalanceVerificationDebit = balanceOldD;
                        }

                        if (bilanC != balanceOldC) {
                            sousLigne.BalanceVerificationCredit = balanceOldC;
                        }
                    }


                }
            }

            // Second pass: each federal type 1 purchase record with NoLigneTravail2 set links its
            // asset line to a second old line. That line's amounts go into the SousLigneAcImmo of
            // the new line mapped from the second line's displayed number.
            foreach (var immoOldC in immobilisationsFedAchat.SelectMany(a => a.Value)) {
                if (immoOldC.NoLigneTravail2 != 0) {
                    var mapping = chiffrierMapping.GetMapping(noLigneAffiches[immoOldC.NoLigneTravail2]);
                    if (chiffrier.Lignes.Contains(mapping.NoLigne)) {
                        ILigne ligneNew = chiffrier.Lignes[mapping.NoLigne];

                        // Both old lines are looked up by internal NoLigne, unlike in the main
                        // loop.
                        var ligneOld = clientOld.chiffrier.Items.FirstOrDefault(i => i.NoLigne == immoOldC.NoLigne);
                        var ligne2Old = clientOld.chiffrier.Items.FirstOrDefault(i => i.NoLigne == immoOldC.NoLigneTravail2);

                        if (ShouldTransfer(ligneOld)) {
                            if (ligne2Old == null || ligneOld == null) {
                                throw new Exception("Ne peut pas retrouver les vieilles lignes pour matcher la ligne de AC");
                            }

                            // The sub-line is found by its label, "A. c. - " plus the old asset
                            // line's label. Failing that, a new line with exactly two sub-lines
                            // uses the second one, and any other count throws.
                            var sousLigne = ligneNew.SousLignes.Where(sl => sl is SousLigneAcImmo && sl.Libelle == "A. c. - " + ligneOld.Libelle).Cast<SousLigneAcImmo>().FirstOrDefault();
                            if (sousLigne == null) {

                                if (ligneNew.SousLignes.Count() == 2) {
                                    sousLigne = ligneNew.SousLignes.Take(2).Last() as SousLigneAcImmo;
                                }
                                else {
                                    throw new Exception("Ne peut pas retrouver la ligne de AC créé pour le vieille ligne");
                                }
                            }

                            // The mandate decides where the second line's balances go:
                            // balance-verification columns for a balance-verification mandate,
                            // operation columns otherwise. Both amounts are written whenever
                            // either differs, so afterwards both equal the old balances.
                            if (entrepriseClientManager.EntrepriseClient.Mandat.TypeComptabilite == Mandat.Balance_Verification) {
                                if (sousLigne.BalanceVerificationDebit != (Data.Types.Montant)ligne2Old.BalanceDebit || sousLigne.BalanceVerificationCredit != (Data.Types.Montant)ligne2Old.BalanceCredit) {
                                    sousLigne.BalanceVerificationDebit = (Data.Types.Montant)ligne2Old.BalanceDebit;
                                    sousLigne.BalanceVerificationCredit = (Data.Types.Montant)ligne2Old.BalanceCredit;
                                }
                            } else {
                                if (sousLigne.OperationDebit != (Data.Types.Montant)ligne2Old.BalanceDebit || sousLigne.OperationCredit != (Data.Types.Montant)ligne2Old.BalanceCredit) {
                                    sousLigne.OperationDebit = (Data.Types.Montant)ligne2Old.BalanceDebit;
                                    sousLigne.OperationCredit = (Data.Types.Montant)ligne2Old.BalanceCredit;
                                }
                            }
                            chiffrierMapping.RegisterMap(ligne2Old, sousLigne);

                            // Fill runs after the amounts are set, with the same mandate flag as
                            // the main loop.
                            ChiffrierConverter.Fill(sousLigne, ligne2Old, entrepriseClientManager.EntrepriseClient.Mandat.TypeComptabilite == Mandat.Balance_Verification, mapping.ConvertIfNotZero);
                        }
                    }
                }
            }

           // Schedules are filled last, each from its purchase groups and detail groups. The lease
           // schedules use the above-80000 groups.
           ConvertCedule(fiscalManager.CeduleFederale, immobilisationsFedCatAchat, immobilisationsFedCat, chiffrierMapping, fiscalManager);
           ConvertCedule(fiscalManager.CeduleFederaleLocation, immobilisationsFedLocAchat, immobilisationsFedLoc, chiffrierMapping, fiscalManager);
           ConvertCedule(fiscalManager.CeduleProvinciale, immobilisationsProCatAchat, immobilisationsProCat, chiffrierMapping, fiscalManager);
           ConvertCedule(fiscalManager.CeduleProvincialeLocation, immobilisationsProLocAchat, immobilisationsProLoc, chiffrierMapping, fiscalManager);
        }

        private bool ManageSpecialCase(Ligne ligneOld, IChiffrierBase chiffrier, ChiffrierMapping chiffrierMapping) {
            if(ligneOld.NoLigneAffiche >= 62320 && ligneOld.NoLigneAffiche <= 62950) {
                if (ligneOld.Libelle.Contains("Dotation aux amortissements")) {
                    ISousLigne sousLigne = null;
                    // The label tests run in order, and a later match replaces the sub-line chosen
                    // by an earlier one. A match whose new line is missing returns false at once,
                    // sending the old line down the normal path.
                    if (ligneOld.Libelle.Contains("immobilisations corporelles")) {
                        var ligneNew = chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == "627000");
                        if (ligneNew == null) {
                            return false;
                        }
                        sousLigne = ligneNew.SousLignes.First();
                    }

                    if (ligneOld.Libelle.Contains("actifs incorporels")) {
                        var ligneNew = chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == "627200");
                        if(ligneNew == null) {
                            return false;
                        }
                        sousLigne = ligneNew.SousLignes.First();
                    }

                    if (ligneOld.Libelle.Contains("frais de développement reportés")) {
                        var ligneNew = chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == "627500");
                        if(ligneNew == null) {
                            return false;
                        }
                        sousLigne = ligneNew.SousLignes.First();
                    }

                    if(sousLigne == null) {
                        return false;
                    }

                    // ConvertIfNotZero is forced to true here instead of coming from a mapping.
                    ChiffrierConverter.Fill(sousLigne, ligneOld, entrepriseClientManager.EntrepriseClient.Mandat.TypeComptabilite == Mandat.Balance_Verification, true);
                    chiffrierMapping.RegisterMap(ligneOld, sousLigne);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For every schedule item, each old displayed number mapped to its accounting line is
        /// looked up in details when the item shows detail, or in lignes when it does not. A detail
        /// record at index i fills the schedule item's (i+1)-th entry; an item without detail is
        /// filled from the first purchase record.
        /// </summary>
        private static void ConvertCedule(CeduleFiscale cedule, Dictionary<int, List<Chiffrier.Immobilisation>> lignes, Dictionary<int, List<Chiffrier.Immobilisation>> details, ChiffrierMapping mapping, IFiscalManager fiscalManager) {

            foreach (var l in cedule.Items) {
                foreach (var noLigne in mapping.GetLignes(l.Comptable.NoLigne)) {
                    if (l.ShowDetail) {

                        if (details.ContainsKey(noLigne)) {
                            for (int i = 0; i < details[noLigne].Count; i++) {

                                var imo = details[noLigne][i];
                                // Empty records are skipped but still consume their index, keeping
                                // positions aligned with the old list.
                                if (imo.EstVide()) {
                                    continue;
                                }
                                var cat = ConvertTo(imo.Categorie, fiscalManager);
                                // Empty means the old code has no match, so the item's existing
                                // category is kept.
                                if (cat != CategorieAmortissement.Empty) {
                                    l.Categorie = cat;
                                }

                                if (l.Items.Count() > 0) {

                                    // Take(i + 1).Last() falls back to the last entry when there
                                    // are fewer than i + 1 entries. With 2 entries and i = 3, the
                                    // second entry is filled again.
                                    CeduleFiscConverter.Fill(l.Items.Take(i + 1).Last(), imo);
                                }
                            }
                        }

                    } else if (lignes.ContainsKey(noLigne)) {
                        var imo = lignes[noLigne].FirstOrDefault();
                        // For items with HasPNA, a positive CoutSoldeAnP on the last purchase
                        // record sets CoutAnPPNA; zero or negative leaves it untouched. This runs
                        // before the empty check, so it applies even when the first record is
                        // empty.
                        if (l.HasPNA) {
                            var imo2 = lignes[noLigne].Last();
                            if (imo2.CoutSoldeAnP > 0) {
                                l.CoutAnPPNA = (Data.Types.Montant)imo2.CoutSoldeAnP;
                            }
                        }

                        if(imo == null) {
                            throw new InvalidOperationException();
                        }

                        if (imo.EstVide()) {
                            continue;
                        }
                        var cat = ConvertTo(imo.Categorie, fiscalManager);
                        if (cat != CategorieAmortissement.Empty) {
                            l.Categorie = cat;
                        }

                        CeduleFiscConverter.Fill(l, imo);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the old byte codes 1 to 12, 23 and 24 to the category with the listed Id; for
        /// example, 7 maps to "10,1". Any other code returns CategorieAmortissement.Empty. A listed
        /// code whose Id is absent yields FirstOrDefault's default.
        /// </summary>
        private static CategorieAmortissement ConvertTo(byte categorie, IFiscalManager fiscalManager) {
            switch (categorie) {
                case 1:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "1");
                case 2:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "3");
                case 3:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "6");
                case 4:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "8");
                case 5:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "9");
                case 6:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "10");
                case 7:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "10,1");
                case 8:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "12");
                case 9:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "13");
                case 10:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "14");
                case 11:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "17");
                case 12:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "24");
                case 23:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "BIA");
                case 24:
                    return fiscalManager.CategoriesAmortissement.FirstOrDefault(c => c.Id == "45");
                default:
                    break;
            }

            return CategorieAmortissement.Empty;
        }

        /// <summary>
        /// Groups items by the key that getNoLigne computes, keeping source order inside each
        /// group. A key gets a list only when an item is added, so no list is empty and an empty
        /// source gives an empty dictionary. getList is called once, and an exception from
        /// getNoLigne stops the build.
        /// </summary>
        private static Dictionary<int, List<T>> BuildList<T>(Func<IEnumerable<T>> getList, Func<T, int> getNoLigne) {
            var output = new Dictionary<int, List<T>>();
            foreach(var l in getList()) {
                var nol = getNoLigne(l);
                List<T> nolTmp;
                if (!output.TryGetValue(nol, out nolTmp)) {
                    output.Add(nol, nolTmp = new List<T>());
                }
                nolTmp.Add(l);
            }
            return output;
        }

        /// <summary>
        /// A line is transferred when manual-column marker 7, 8, 13 or 14 is set, or when any of
        /// its balance, comparative or regularisation amounts is non-zero. A line with all these
        /// amounts zero and none of those markers is skipped.
        /// </summary>
        private static bool ShouldTransfer(Ligne ligneOld) {
            return ligneOld.ColonneManuel.Contains((byte)7) || ligneOld.BalanceDebit != 0.0 ||
                   ligneOld.ColonneManuel.Contains((byte)8) || ligneOld.BalanceCredit != 0.0 ||
                   ligneOld.ColonneManuel.Contains((byte)13) || ligneOld.BilanComparatifDebit != 0.0 ||
                   ligneOld.ColonneManuel.Contains((byte)14) || ligneOld.BilanComparatifCredit != 0.0 ||
                   ligneOld.RegularisationDebit != 0.0 || ligneOld.RegularisationCredit != 0.0;
        }
    }
}
