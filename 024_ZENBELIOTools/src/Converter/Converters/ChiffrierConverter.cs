/*
 * Converts records from an old Chiffrier document model into the new section, sub-line and detail
 * objects. The old records are lines, stock, placements, debts and fixed assets, and each static
 * Fill overload copies one of them onto a new object that already exists. Overloads for derived
 * detail types cast the target to its base type, call the overload for that base, then copy their
 * own extra fields, so the general fields are filled before the specific ones. Most amounts are
 * copied only when non-zero or when a manual-column flag asks for it, and otherwise the new object
 * keeps its own value. The ILigne stock overload finds or creates a sub-line, creates a detail on
 * it, picks a filler by the detail's runtime type, then recomputes the sub-line totals from all of
 * its details.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Tools.Converter.Converters
{
    /// <summary>
    /// Converteur d'anciens documents pour des chiffrier vers les nouveaux chiffriers
    /// </summary>
    public static class ChiffrierConverter
    {
        /// <summary>
        /// Map LigneOld over LigneNew
        /// </summary>
        /// <param name="_SectionNew"></param>
        /// <param name="_LigneOld"></param>
        public static void Fill(ISection _SectionNew, Chiffrier.Ligne _LigneOld)
        {
            //Section
            if (_LigneOld.LibelleOriginal != _LigneOld.Libelle && _SectionNew.Libelle != _LigneOld.Libelle)
                _SectionNew.Titre = _LigneOld.Libelle ?? string.Empty;
        }

        /// <summary>
        /// Map _LigneOld over _SousLigneLigneNew
        /// </summary>
        /// <param name="_SousLigneLigneNew"></param>
        /// <param name="_LigneOld"></param>
        public static void Fill(ISousLigne _SousLigneLigneNew, Chiffrier.Ligne _LigneOld, bool balanceVerification, bool _ConvertIfNotZero)
        {
            //Ligne
            if (_LigneOld.LibelleOriginal != _LigneOld.Libelle && _SousLigneLigneNew.Libelle != _LigneOld.Libelle)
                _SousLigneLigneNew.Libelle = (_LigneOld.Libelle ?? string.Empty).TrimEnd(null);

            // The IGRF number is copied only when the old line's number differs from its original,
            // and the comparison with the sub-line is made on its string form.
            if (_LigneOld.IGRFOriginal != _LigneOld.NoIGRF)
                if (_SousLigneLigneNew.NoIGRF != _LigneOld.NoIGRF.ToString())
                    _SousLigneLigneNew.NoIGRF = _LigneOld.NoIGRF.ToString();
            // The TEDF number takes the old line's FADQ code when GetFADQDict and GetFADQ disagree
            // and the code differs from the sub-line's current value. A null code is stored as an
            // empty string.
            if (_LigneOld.GetFADQDict() != _LigneOld.GetFADQ())
                if (_SousLigneLigneNew.NoTEDF != _LigneOld.GetFADQ())
                    _SousLigneLigneNew.NoTEDF = _LigneOld.GetFADQ() ?? string.Empty;
            if (_LigneOld.ColonneManuel.Contains(7) || ((_ConvertIfNotZero && _LigneOld.BalanceDebit != 0)|| _LigneOld.NoLigneAffiche == 31900))
                if (balanceVerification)
                    _SousLigneLigneNew.BalanceVerificationDebit = (Montant)_LigneOld.BalanceDebit;
                else
                    _SousLigneLigneNew.OperationDebit = (Montant)_LigneOld.BalanceDebit;
            // Same rule as the debit side, with 8 in ColonneManuel as the flag and BalanceCredit
            // as the source.
            if (_LigneOld.ColonneManuel.Contains(8) || ((_ConvertIfNotZero && _LigneOld.BalanceCredit != 0) || _LigneOld.NoLigneAffiche == 31900))
                if (balanceVerification)
                    _SousLigneLigneNew.BalanceVerificationCredit = (Montant)_LigneOld.BalanceCredit;
                else
                    _SousLigneLigneNew.OperationCredit = (Montant)_LigneOld.BalanceCredit;
            // Unlike the balances, the comparative amounts ignore _ConvertIfNotZero. Any non-zero
            // value is copied, and so is a zero when 13 is in ColonneManuel.
            if (_LigneOld.ColonneManuel.Contains(13) || _LigneOld.BilanComparatifDebit != 0)
                _SousLigneLigneNew.ComparatifInitialDebit = (Montant)_LigneOld.BilanComparatifDebit;
            // Credit counterpart of the comparative copy, gated by 14 in ColonneManuel or a
            // non-zero amount.
            if (_LigneOld.ColonneManuel.Contains(14) || _LigneOld.BilanComparatifCredit != 0)
                _SousLigneLigneNew.ComparatifInitialCredit = (Montant)_LigneOld.BilanComparatifCredit;
        }

        /// <summary>
        /// Map _LigneOld and _DetailStockOld over Ligne
        /// </summary>
        /// <param name="_LigneStockNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailStockOld"></param>
        /// <param name="balanceVerification"></param>
        /// <param name="_ConvertIfNotZero"></param>
        public static void Fill(ILigne _LigneStockNew, Chiffrier.Ligne _LigneOld, Chiffrier.Stock _DetailStockOld,
            bool balanceVerification, bool _ConvertIfNotZero)
        {
            // Sub-lines are matched by exact string equality on this key. It is built from the
            // stock's LibelleOriginal after trimming and the substitution, and the current Libelle
            // plays no part. A difference in case or inner spacing therefore finds no match and
            // leads to a new sub-line.
            var libelle = (_DetailStockOld.LibelleOriginal ?? string.Empty).Trim().Replace("planifiable", "panifiable");

            // When several sub-lines share the label, FirstOrDefault takes the first one.
            var souslign = _LigneStockNew.SousLignes.FirstOrDefault(sl => sl.Libelle == libelle);

            // With no matching sub-line, one is created only if the stock detail has a non-zero
            // current or previous total. Otherwise the method returns before adding anything, so
            // no detail is created and no totals are updated.
            if (souslign == null)
            {
                //On ne sait pas si le detail va contenir des données utiles donc on vérifie et si oui on l'ajoute
                if (_DetailStockOld.TotalValeurCourante == 0 && _DetailStockOld.TotalValeurPrecedente == 0)
                    return;

                // A non-dynamic line cannot take new sub-lines, so a stock detail with non-zero
                // totals and no matching sub-line raises ArgumentException.
                if (!_LigneStockNew.AllowDynamic)
                    throw new ArgumentException("La ligne n'est pas dynamique pour accepter le detail");
                souslign = _LigneStockNew.CreateSousLigne(string.Empty); //temporairement vide le codegl sera set après
                // The new sub-line first receives the old line's codes and balances through the
                // ISousLigne overload. The stock's own FADQ code and label, set just after,
                // override what that call wrote.
                Fill(souslign, _LigneOld, balanceVerification, _ConvertIfNotZero);

                // A non-empty FADQ code on the stock detail wins over the one copied from the
                // line. An empty one keeps the line's value.
                if (!string.IsNullOrEmpty(_DetailStockOld.GetFADQ()))
                    if (_DetailStockOld.GetFADQ() != souslign.NoTEDF)
                        souslign.NoTEDF = _DetailStockOld.GetFADQ() ?? string.Empty;

                // The label prefers the edited Libelle, falls back to LibelleOriginal and then to
                // empty, and has trailing whitespace removed.
                souslign.Libelle = (_DetailStockOld.Libelle ?? _DetailStockOld.LibelleOriginal ?? string.Empty).TrimEnd(null);
            }
            else
            {
                // For an existing sub-line only the FADQ code and an edited label are applied. Its
                // balances are not refilled from the old line.
                if (!string.IsNullOrEmpty(_DetailStockOld.GetFADQ()))
                    if (_DetailStockOld.GetFADQ() != souslign.NoTEDF)
                        souslign.NoTEDF = _DetailStockOld.GetFADQ() ?? string.Empty;
                // The label is overwritten only when the stock's Libelle was edited away from its
                // original and also differs from the sub-line's current label.
                if (_DetailStockOld.LibelleOriginal != _DetailStockOld.Libelle && souslign.Libelle != _DetailStockOld.Libelle)
                    souslign.Libelle = (_DetailStockOld.Libelle ?? string.Empty).TrimEnd(null);
            }

            // Every call that reaches this point adds a detail, so converting the same stock twice
            // adds two details to the sub-line.
            var _DetailStockNew = souslign.Details.CreateDetail();
            // The type checks run from most derived to least. DetailStockAgricoleRevente is filled
            // through a DetailStockAgricole cast, which is filled through a DetailStock cast, so
            // testing DetailStock first would catch all three and skip the agricultural fields. A
            // detail of any other type is left unfilled.
            if (_DetailStockNew is DetailStockAgricoleRevente)
                Fill((_DetailStockNew as DetailStockAgricoleRevente)!, _DetailStockOld);
            else if (_DetailStockNew is DetailStockAgricole)
                Fill((_DetailStockNew as DetailStockAgricole)!, _DetailStockOld);
            else if (_DetailStockNew is DetailStock)
                Fill((_DetailStockNew as DetailStock)!, _DetailStockOld);

            // The comparative amounts are recomputed as the sum over all details of the sub-line,
            // earlier ones included, replacing what the ISousLigne overload copied. Example:
            // details with BilanDebit 100 and 250 give ComparatifInitialDebit 350.
            souslign.ComparatifInitialDebit = (Montant)souslign.Details.Sum(detail => detail.BilanDebit.Value);
            souslign.ComparatifInitialCredit = (Montant)souslign.Details.Sum(detail => detail.BilanCredit.Value);

            // Only plain DetailStock details take the verification balances from the old line.
            // Agricultural ones leave the sub-line balances as they are.
            if (!(_DetailStockNew is DetailStockAgricoleRevente || _DetailStockNew is DetailStockAgricole))
            {
                // The old debit balance is written to the sub-line when it differs from the line's
                // own verification debit and is strictly positive. Zero or negative balances never
                // overwrite it. Example: old 500 against 300 → the sub-line gets 500; old -20 →
                // nothing.
                if ((Montant)_LigneOld.BalanceDebit != _LigneStockNew.BalanceVerificationDebit)
                    if (_LigneOld.BalanceDebit > 0) //PSCOM-1239 et noautres de ce type, ne pas peter la balance
                        souslign.BalanceVerificationDebit = (Montant)_LigneOld.BalanceDebit;
                // Credit counterpart, with the same positive-only condition.
                if ((Montant)_LigneOld.BalanceCredit != _LigneStockNew.BalanceVerificationCredit)
                    if (_LigneOld.BalanceCredit > 0) //PSCOM-1239 et noautres de ce type, ne pas peter la balance
                        souslign.BalanceVerificationCredit = (Montant)_LigneOld.BalanceCredit;
            }
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailDefault _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Ligne.Details _DetailOld)
        {
            // The description keeps the full label, code prefix included. Only CodeGL receives the
            // extracted prefix.
            _DetailNew.Description = (_DetailOld.Libelle ?? string.Empty).TrimEnd(null);
            var sep = new string[] { " - " };
            // The label is split on " - " with empty parts dropped. "1050 - Encaisse" gives
            // ["1050", "Encaisse"], and the first part becomes CodeGL because it is under 13
            // characters. "Encaisse" alone gives one part and no code.
            var arr = _DetailNew.Description.Split(sep, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length >= 2)
                if (arr[0].Length < 13)
                    _DetailNew.CodeGL = arr[0];
            // If no prefix was taken and CodeGL is still the empty string, the old line's
            // CodeClient is used. A non-empty CodeGL already on the detail is kept.
            if (_DetailNew.CodeGL == string.Empty)
                _DetailNew.CodeGL = _LigneOld.CodeClient ?? string.Empty;

            // Zero amounts are skipped, so the new detail keeps its own value for that field.
            if (_DetailOld.Debit != 0)
                _DetailNew.Debit = (Montant)_DetailOld.Debit;
            if (_DetailOld.Credit != 0)
                _DetailNew.Credit = (Montant)_DetailOld.Credit;
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailCirculation _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Ligne.Details _DetailOld)
        {
            // The DetailDefault overload sets description, GL code, debit and credit. This
            // overload then adds deposits and cheques, again skipping zeros.
            Fill((DetailDefault)_DetailNew, _LigneOld, _DetailOld);

            if (_DetailOld.Depots != 0)
                _DetailNew.Depots = (Montant)_DetailOld.Depots;
            if (_DetailOld.Cheques != 0)
                _DetailNew.Cheques = (Montant)_DetailOld.Cheques;
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailActions _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Ligne.Details _DetailOld)
        {
            // The description and GL code extraction of the DetailDefault overload is repeated
            // here, because this detail is filled without calling that overload.
            _DetailNew.Description = (_DetailOld.Libelle ?? string.Empty).TrimEnd(null);
            var sep = new string[] { " - " };
            var arr = _DetailNew.Description.Split(sep, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length >= 2)
                if (arr[0].Length < 13)
                    _DetailNew.CodeGL = arr[0];
            if (_DetailNew.CodeGL == string.Empty)
                _DetailNew.CodeGL = _LigneOld.CodeClient ?? string.Empty;

            // Credit maps to Emises and Debit to Rachetees. The share count and unit value below
            // follow the same skip-on-zero rule.
            if (_DetailOld.Credit != 0)
                _DetailNew.Emises = (Montant)_DetailOld.Credit;
            if (_DetailOld.Debit != 0)
                _DetailNew.Rachetees = (Montant)_DetailOld.Debit;
            if (_DetailOld.NbrActions != 0)
                _DetailNew.Nbr = _DetailOld.NbrActions;
            if (_DetailOld.ValeurAction != 0)
                _DetailNew.ValeurUnitaire = (Montant)_DetailOld.ValeurAction;

        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailPlacement _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Placement _DetailOld)
        {
            // Placement records carry their own Libelle, so the GL code extraction runs on the
            // placement's label rather than on a line detail.
            _DetailNew.Description = (_DetailOld.Libelle ?? string.Empty).TrimEnd(null);
            var sep = new string[] { " - " };
            var arr = _DetailNew.Description.Split(sep, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length >= 2)
                if (arr[0].Length < 13)
                    _DetailNew.CodeGL = arr[0];
            if (_DetailNew.CodeGL == string.Empty)
                _DetailNew.CodeGL = _LigneOld.CodeClient ?? string.Empty;

            // Each cost and disposition amount is copied only when non-zero, and the old GainPerte
            // lands in PerteGain.
            if (_DetailOld.CoutSoldeDebut != 0)
                _DetailNew.CoutAnP = (Montant)_DetailOld.CoutSoldeDebut;
            if (_DetailOld.CoutAcquisition != 0)
                _DetailNew.CoutAcquisition = (Montant)_DetailOld.CoutAcquisition;
            if (_DetailOld.CoutDisposition != 0)
                _DetailNew.CoutDisposition = (Montant)_DetailOld.CoutDisposition;
            if (_DetailOld.Disposition != 0)
                _DetailNew.Disposition = (Montant)_DetailOld.Disposition;
            if (_DetailOld.GainPerte != 0)
                _DetailNew.PerteGain = (Montant)_DetailOld.GainPerte;
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailPlacementAvecCourtTerme _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Placement _DetailOld)
        {
            // The base placement fields are filled first, and then only the short-term portion is
            // added.
            Fill((DetailPlacement)_DetailNew, _LigneOld, _DetailOld);

            if (_DetailOld.CourtTerme != 0)
                _DetailNew.CourtTerme = (Montant)_DetailOld.CourtTerme;
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailPlacementAvecJusteValeur _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Placement _DetailOld)
        {
            // The base placement fields are filled first, and then the fair value is added when
            // non-zero.
            Fill((DetailPlacement)_DetailNew, _LigneOld, _DetailOld);

            if (_DetailOld.JusteValeur != 0)
                _DetailNew.JusteValeur = (Montant)_DetailOld.JusteValeur;
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailPlacementAvecGainLatent _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Placement _DetailOld)
        {
            // The chain runs DetailPlacementAvecGainLatent → DetailPlacementAvecJusteValeur →
            // DetailPlacement. This detail gets the base fields, then JusteValeur, then
            // GainsLatents.
            Fill((DetailPlacementAvecJusteValeur)_DetailNew, _LigneOld, _DetailOld);

            if (_DetailOld.GainLatent != 0)
                _DetailNew.GainsLatents = (Montant)_DetailOld.GainLatent;
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="detailNew"></param>
        /// <param name="ligneOld"></param>
        /// <param name="detailOld"></param>
        public static void Fill(DetailDetteCourtTerme detailNew, Chiffrier.Ligne ligneOld, Chiffrier.Ligne.Details detailOld)
        {
            // The DetailDefault overload fills description, GL code, debit and credit before the
            // debt-specific fields are set.
            Fill((DetailDefault)detailNew, ligneOld, detailOld);

            // An empty renewal-date string is skipped and the new date is left untouched.
            if (!string.IsNullOrEmpty(detailOld.DateRenouvellement))
            {
                DateTime outDate;
                // When the old string does not parse, a warning is logged with a setter callback.
                // That callback writes a later-supplied value back to DateRenouvellement through a
                // DateTime cast.
                if (!OldDateConverter.TryParse(detailOld.DateRenouvellement, out outDate))
                    EventLog.GetInstance().Add(
                        new EventLogEntry("Entreprise - Date de création", EventType.Warning,
                            $"{detailOld.DateRenouvellement} n'est pas une date valide.", typeof(DateTime), tel => detailNew.DateRenouvellement = (DateTime)tel));
                // This assignment runs whether parsing succeeded or not, so the date holds
                // whatever TryParse left in outDate.
                detailNew.DateRenouvellement = outDate;
            }

            // The guarantee text is copied only when non-empty, so an empty old value keeps the
            // new detail's own text.
            if (!string.IsNullOrEmpty(detailOld.Garanti))
                detailNew.Garantie = detailOld.Garanti;

            // The authorised amount is copied only when non-zero.
            if (detailOld.MontantAuthoriser != 0)
                detailNew.MontantAutorise = (Montant)detailOld.MontantAuthoriser;

            // The interest rate is carried over as text, unparsed, and only when non-empty.
            if (!string.IsNullOrEmpty(detailOld.TexteInteret))
                detailNew.TauxInteret = detailOld.TexteInteret;
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailDetteLongTerme _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Dette _DetailOld)
        {
            // Debt records take their label from Description, not Libelle. The GL code extraction
            // is the same as elsewhere, with both conditions joined into one test.
            _DetailNew.Description = (_DetailOld.Description ?? string.Empty).TrimEnd(null);
            var sep = new string[] { " - " };
            var arr = _DetailNew.Description.Split(sep, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length >= 2 && arr[0].Length < 13)   //Si le premier mot est le code GL alors le séparer
                _DetailNew.CodeGL = arr[0];
            if (_DetailNew.CodeGL == string.Empty)
                _DetailNew.CodeGL = _LigneOld.CodeClient ?? string.Empty;

            // The opening balance, new borrowing, repaid capital, capitalised interest and
            // renegotiable amount are each copied only when non-zero.
            if (_DetailOld.Solde31DecAnP != 0)
                _DetailNew.SoldeAnP = (Montant)_DetailOld.Solde31DecAnP;
            if (_DetailOld.NouvelEmprunt != 0)
                _DetailNew.NewEmprunt = (Montant)_DetailOld.NouvelEmprunt;
            if (_DetailOld.RemboursementCapital != 0)
                _DetailNew.CapitalRembourse = (Montant)_DetailOld.RemboursementCapital;
            if (_DetailOld.InteretsCapitalises != 0)
                _DetailNew.InteretCapitaliseNew = (Montant)_DetailOld.InteretsCapitalises;
            if (_DetailOld.RenogProchainExer != 0)
                _DetailNew.Renegociable = (Montant)_DetailOld.RenogProchainExer;
            // PortionPlus1 to PortionPlus5 map one-to-one onto CapitalPortionCT1 to
            // CapitalPortionCT5.
            if (_DetailOld.PortionPlus1 != 0)
                _DetailNew.CapitalPortionCT1 = (Montant)_DetailOld.PortionPlus1;
            if (_DetailOld.PortionPlus2 != 0)
                _DetailNew.CapitalPortionCT2 = (Montant)_DetailOld.PortionPlus2;
            if (_DetailOld.PortionPlus3 != 0)
                _DetailNew.CapitalPortionCT3 = (Montant)_DetailOld.PortionPlus3;
            if (_DetailOld.PortionPlus4 != 0)
                _DetailNew.CapitalPortionCT4 = (Montant)_DetailOld.PortionPlus4;
            if (_DetailOld.PortionPlus5 != 0)
                _DetailNew.CapitalPortionCT5 = (Montant)_DetailOld.PortionPlus5;
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailObligation _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Dette _DetailOld)
        {
            // The DetailDetteLongTerme overload fills label, code, balances and the five capital
            // portions. This overload adds the remaining capital portion and the interest portions
            // for +1 to +5 and the rest.
            Fill((DetailDetteLongTerme)_DetailNew, _LigneOld, _DetailOld);

            if (_DetailOld.PortionAutres != 0)
                _DetailNew.CapitalPortionCTAutre = (Montant)_DetailOld.PortionAutres;
            if (_DetailOld.InteretsPlus1 != 0)
                _DetailNew.InteretPortionCT1 = (Montant)_DetailOld.InteretsPlus1;
            if (_DetailOld.InteretsPlus2 != 0)
                _DetailNew.InteretPortionCT2 = (Montant)_DetailOld.InteretsPlus2;
            if (_DetailOld.InteretsPlus3 != 0)
                _DetailNew.InteretPortionCT3 = (Montant)_DetailOld.InteretsPlus3;
            if (_DetailOld.InteretsPlus4 != 0)
                _DetailNew.InteretPortionCT4 = (Montant)_DetailOld.InteretsPlus4;
            if (_DetailOld.InteretsPlus5 != 0)
                _DetailNew.InteretPortionCT5 = (Montant)_DetailOld.InteretsPlus5;
            if (_DetailOld.InteretsAutres != 0)
                _DetailNew.InteretPortionCTAutre = (Montant)_DetailOld.InteretsAutres;
        }

        /// <summary>
        /// Map _LigneOld and _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_LigneOld"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailImmobilisation _DetailNew, Chiffrier.Ligne _LigneOld, Chiffrier.Immobilisation _DetailOld)
        {
            // Same GL code extraction as the other detail overloads, applied to the asset's
            // Libelle.
            _DetailNew.Description = (_DetailOld.Libelle ?? string.Empty).TrimEnd(null);
            var sep = new string[] { " - " };
            var arr = _DetailNew.Description.Split(sep, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length >= 2)        //Si le premier mot est le code GL alors le séparer
                if (arr[0].Length < 13)
                    _DetailNew.CodeGL = arr[0];
            if (_DetailNew.CodeGL == string.Empty)
                _DetailNew.CodeGL = _LigneOld.CodeClient ?? string.Empty;

            // The rate type is inferred from the size of the old value. Above 1.001 it is kept as
            // a Lineaire rate; otherwise it is treated as a fraction and multiplied by 100 as a
            // Degressif rate. Example: 5 → Lineaire 5, 0.3 → Degressif 30, exactly 1 → Degressif
            // 100.
            var Taux = TauxAmortissement.Zero;
            if (_DetailOld.Taux > 1.001)
            {
                Taux.TauxType = TauxAmortissement.TauxAmortissementType.Lineaire;
                Taux.Taux = (float)_DetailOld.Taux;
            }
            else
            {
                Taux.TauxType = TauxAmortissement.TauxAmortissementType.Degressif;
                Taux.Taux = (float)_DetailOld.Taux * 100;
            }
            // The rate is assigned back to the detail as a whole after its type and value are set
            // on the local copy.
            _DetailNew.Taux = Taux;

            if (_DetailOld.CoutSoldeAnP != 0)
                _DetailNew.CoutAnP = (Montant)_DetailOld.CoutSoldeAnP;
            // CoutDepense fills both CoutAcquisition and MontantDecaisse with the same amount.
            if (_DetailOld.CoutDepense != 0)
                _DetailNew.CoutAcquisition = _DetailNew.MontantDecaisse = (Montant)_DetailOld.CoutDepense;
            if (_DetailOld.CoutDisposition != 0)
                _DetailNew.CoutDisposition = (Montant)_DetailOld.CoutDisposition;
            if (_DetailOld.AmmCSoldeAnP != 0)
                _DetailNew.AmmSoldeAnP = (Montant)_DetailOld.AmmCSoldeAnP;
            // When bit 16 of NombreManuel is set, AmmCDepense is copied even when it is zero.
            // Otherwise a zero is skipped like the other amounts.
            if (_DetailOld.AmmCDepense != 0 || ((int)_DetailOld.NombreManuel & 16) == 16)
                _DetailNew.AmmDepense = (Montant)_DetailOld.AmmCDepense;
            if (_DetailOld.AmmCDisposition != 0)
                _DetailNew.AmmDisposition = (Montant)_DetailOld.AmmCDisposition;
            if (_DetailOld.Disposition != 0)
                _DetailNew.Disposition = (Montant)_DetailOld.Disposition;
            if (_DetailOld.GainPerte != 0)
                _DetailNew.PerteGain = (Montant)_DetailOld.GainPerte;
        }

        /// <summary>
        /// Map _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailStock _DetailNew, Chiffrier.Stock _DetailOld)
        {
            // Only the description and the two quantity/value pairs are mapped. Each pair goes
            // through ComputePrixQuantite, one for Courant and one for Precedent.
            _DetailNew.Description = (_DetailOld.Libelle ?? string.Empty).TrimEnd(null);

            ComputePrixQuantite(_DetailNew.Courant, _DetailOld.AdmC_Qt, _DetailOld.AdmC_Val);
            ComputePrixQuantite(_DetailNew.Precedent, _DetailOld.AdmP_Qt, _DetailOld.AdmP_Val);
        }

        /// <summary>
        /// Turns a quantity and a total value into a unit price and a quantity on the sub-detail.
        /// Valeur stays null except when the quantity is zero, in which case only Valeur is set.
        /// NaN in either input, or both inputs zero, leaves all three fields null.
        /// </summary>
        private static void ComputePrixQuantite(StockSubDetail stockSubDetail, double quantite, double valeur)
        {
            // All three fields are cleared first, so every early return leaves the sub-detail
            // empty, apart from the zero-quantity case that sets only Valeur.
            stockSubDetail.Prix = null;
            stockSubDetail.Quantite = null;
            stockSubDetail.Valeur = null;

            // Si l'une des deux valeurs est NaN on ne fait pas le calcul
            if (double.IsNaN(quantite) || double.IsNaN(valeur))
                return;

            // Si les deux valeurs sont nulles on ne met rien
            if (quantite == 0 && valeur == 0)
                return;

            // Si la quantité est nulle on met seulement la valeur
            if (quantite == 0)
            {
                // With a zero quantity no price can be derived, so the value is kept directly.
                // This is the only path where Valeur ends up set.
                stockSubDetail.Valeur = (Montant)valeur;
                return;
            }

            // Calcul du prix unitaire
            var prix = (Montant)(valeur / quantite);
            // Prices of 1 or more are rounded to whole units with Math.Round, which rounds halves
            // to even (2.5 → 2, 3.5 → 4); smaller prices are not rounded here. Example: quantity 3
            // and value 10 give price 3.33, rounded to 3, and quantity 10 / 3 = 3.33. Quantity 200
            // and value 50 give price 0.25, kept, and quantity 50 / 0.25 = 200.
            if (prix >= (Montant)1d)
                prix = (Montant)Math.Round(valeur / quantite, 0);

            // Après avoir arrondi le prix, il est nécessaire de recalculer la quantité pour qu'elle soit corrélé par rapport au prix
            stockSubDetail.Prix = prix;
            // The quantity is recomputed from the rounded price when it is non-zero, so it can gain
            // decimals the old quantity did not have. A zero price keeps the old quantity.
            stockSubDetail.Quantite = prix.Value == 0 ? (float)quantite : (float)(valeur / prix.Value);
            // La valeur ne doit pas être spécifié pour laisser le model calculer ce champ
            stockSubDetail.Valeur = null;
        }

        /// <summary>
        /// Map _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailStockAgricole _DetailNew, Chiffrier.Stock _DetailOld)
        {
            // The DetailStock fields are filled first: description, Courant and Precedent.
            Fill((DetailStock)_DetailNew, _DetailOld);

            // The _Pied quantity/value pairs fill NonAdmCourant and NonAdmPrecedent through the
            // same price and quantity computation.
            ComputePrixQuantite(_DetailNew.NonAdmCourant, _DetailOld.NAdmC_Qt_Pied, _DetailOld.NAdmC_Val_Pied);
            ComputePrixQuantite(_DetailNew.NonAdmPrecedent, _DetailOld.NAdmP_Qt_Pied, _DetailOld.NAdmP_Val_Pied);
        }

        /// <summary>
        /// Map _DetailOld over _DetailNew
        /// </summary>
        /// <param name="_DetailNew"></param>
        /// <param name="_DetailOld"></param>
        public static void Fill(DetailStockAgricoleRevente _DetailNew, Chiffrier.Stock _DetailOld)
        {
            // The chain runs DetailStockAgricoleRevente → DetailStockAgricole → DetailStock, so
            // all earlier sub-details are filled before the resale ones.
            Fill((DetailStockAgricole)_DetailNew, _DetailOld);

            // The _Revente pairs fill ReventeCourant and ReventePrecedent with the same price and
            // quantity rules.
            ComputePrixQuantite(_DetailNew.ReventeCourant, _DetailOld.NAdmC_Qt_Revente, _DetailOld.NAdmC_Val_Revente);
            ComputePrixQuantite(_DetailNew.ReventePrecedent, _DetailOld.NAdmP_Qt_Revente, _DetailOld.NAdmP_Val_Revente);
        }
    }
}
