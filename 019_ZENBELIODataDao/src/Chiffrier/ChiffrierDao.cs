/*
 * Holds the SQL that ChiffrierDao uses to read and write a chiffrier in a SQL Server Compact
 * database (System.Data.SqlServerCe). It has one SELECT and one INSERT for each table: sections,
 * lignes, sous-lignes, the detail tables, loans (Emprunt), manual entries (Ecriture) and automatic
 * entries (EcritureAuto). Every statement binds values through named @ parameters. Every SELECT
 * but the auto-entry setting query reads its whole table with no WHERE or ORDER BY. The class also
 * owns four id repositories that the constructor ties to the provider's ConnectionReset event, so
 * Reset empties all of them whenever the connection is reset.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using Commons;
using System.Data.SqlServerCe;

using Commons.Serialization;
using Commons.Serialization.Database;
using ZENBELIO.Data.Chiffrier.Regularisations;

namespace ZENBELIO.Data.Dao.Chiffrier
{
    public partial class ChiffrierDao : IChiffrierDao
    {
        #region Constantes

        /// <summary>
        /// These names must match the FROM and INSERT INTO targets of the section, ligne and
        /// sous-ligne statements below, so renaming a table means changing both places.
        /// </summary>
        private const string TABLE_SECTION = "Section";
        private const string TABLE_LIGNE = "Ligne";
        private const string TABLE_SOUS_LIGNE = "SousLigne";

        private const string SELECT_SECTIONS = @"
            SELECT noSection, titre
            FROM Section
        ";

        /// <summary>
        /// Ten columns, with id last at ordinal 9 after the two comparatifManuel columns. A reader
        /// that reads by position depends on this exact order, so new columns are best appended
        /// after id.
        /// </summary>
        private const string SELECT_LIGNES = @"
            SELECT noLigne, instanceID, libelle, 
                balanceVerificationDebit, balanceVerificationCredit, 
                operationDebit, operationCredit, comparatifManuelDebit, 
                comparatifManuelCredit,id
            FROM Ligne
        ";

        /// <summary>
        /// Twenty-seven columns, in a different order from INSERT_SOUS_LIGNE: libelle is at ordinal
        /// 4 here but comes after noTEDF in the insert. Only the names tie the two statements
        /// together, not the positions. Each use…Default flag is selected next to the matching
        /// …Default value so both can be read together.
        /// </summary>
        private const string SELECT_SOUS_LIGNES = @"
            SELECT id, instanceID, noLigne, noSousLigne, libelle, noIGRF, noTEDF, 
                useBVDebitDefault, useBVCreditDefault, bVDebitDefault, bVCreditDefault,
                balanceVerificationDebit, balanceVerificationCredit, 
                operationDebit, operationCredit, 
                useComparatifDebitDefault, useComparatifCreditDefault, comparatifDebitDefault, comparatifCreditDefault,
                comparatifManuelDebit, comparatifManuelCredit, TauxImmo,comparatifInitialDebit,comparatifInitialCredit,comparatif2Debit,comparatif2Credit,codeGL
            FROM SousLigne
        ";

        /// <summary>
        /// Every detail SELECT starts with id, instanceID and sousLigneId, where sousLigneId holds
        /// the id of the owning SousLigne row. All but DetailApportReporte follow these with codeGL
        /// and description.
        /// </summary>
        private const string SELECT_DETAILS_DEFAULT = @"
            SELECT id, instanceID, sousLigneId, codeGL, description, debit, credit, comparatif2Debit, comparatif2Credit
            FROM DetailDefault
        ";

        /// <summary>
        /// Same as the default detail plus partiePersonnelle, placed before the comparatif2 pair.
        /// This shifts comparatif2Debit from ordinal 7 in DetailDefault to ordinal 8 here.
        /// </summary>
        private const string SELECT_DETAILS_DEFAULT_PARTIE = @"
            SELECT id, instanceID, sousLigneId, codeGL, description, debit, credit, partiePersonnelle, comparatif2Debit, comparatif2Credit
            FROM DetailDefaultPartie
        ";

        /// <summary>
        /// Adds depotsCirculation and chequesCirculation after the debit and credit pair.
        /// </summary>
        private const string SELECT_DETAILS_CIRCULATION = @"
            SELECT id, instanceID, sousLigneId, codeGL, description, debit, credit, 
                depotsCirculation, chequesCirculation
            FROM DetailCirculation
        ";

        /// <summary>
        /// From here on most constants are public. A C# public const is copied into any assembly
        /// that uses it at compile time, so changing one of these strings needs those assemblies
        /// rebuilt to take effect.
        /// </summary>
        public const string SELECT_DETAILS_ACTIONS = @"
            SELECT id, instanceID, sousLigneId, codeGL, description, 
                rachetees, emises, valeurUnitaire, nbr
            FROM DetailActions
        ";

        /// <summary>
        /// The DetailActions columns plus portion1 through portion5, in that order at ordinals 9 to
        /// 13.
        /// </summary>
        public const string SELECT_DETAILS_ACTIONS_RACHETABLES = @"
            SELECT id, instanceID, sousLigneId, codeGL, description, 
                rachetees, emises, valeurUnitaire, nbr, portion1, portion2, portion3, portion4, portion5
            FROM DetailActionsRachetables
        ";

        /// <summary>
        /// Reads dateRenouvellement next to the amounts. How it is converted is up to the reader of
        /// the row.
        /// </summary>
        public const string SELECT_DETAILS_DETTE_COURT_TERME = @"
            SELECT id, instanceID, sousLigneId, codeGL, description,
                debit, credit, montantAutorise, tauxInteret,
                dateRenouvellement, garantie
            FROM DetailDetteCourtTerme
        ";

        /// <summary>
        /// Reads soldeAnC, which INSERT_DETAIL_DETTE_LONG_TERME does not list among its inserted
        /// columns.
        /// </summary>
        public const string SELECT_DETAILS_DETTE_LONG_TERME = @"
            SELECT id, instanceID, sousLigneId, codeGL, description, 
                soldeAnP, newEmprunt, capitalRembourse, soldeAnC,
                interetCapitaliseNew, renegociable, portion1,
                portion2, portion3, portion4, portion5, reporterNewEmpruntAuFlux 
            FROM DetailDetteLongTerme
        ";

        /// <summary>
        /// The only detail table without codeGL and description, so code shared across detail types
        /// cannot expect those two columns here.
        /// </summary>
        public const string SELECT_DETAILS_APPORT_REPORTE = @"
            SELECT id, instanceID, sousLigneId, 
                soldeAnP, newApport, amortissement,
                portionCourtTerme
            FROM DetailApportReporte
        ";

        /// <summary>
        /// Reads fifteen detail fields after the key columns, ending with montantDecaisse and
        /// dateAcquisition.
        /// </summary>
        public const string SELECT_DETAILS_IMMOBILISATION = @"
            SELECT id, instanceID, sousLigneId, codeGL, description, 
                tauxValue, tauxType, coutAnP, coutAcquisition, 
                coutDisposition, ammSoldeAnP, ammDepense, 
                ammDisposition, disposition, perteGain, montantDecaisse, dateAcquisition
            FROM DetailImmobilisation
        ";

        /// <summary>
        /// Splits the amounts into a capital group and an interest group. Each group has portion1
        /// through portion5 plus an Autre column, giving twelve portion columns.
        /// </summary>
        public const string SELECT_DETAILS_OBLIGATION = @"
            SELECT id, instanceID, sousLigneId, codeGL, description, 
                soldeAnP, newEmprunt, capitalRembourse, soldeAnC,
                interetCapitaliseNew, renegociable, capitalPortion1,
                capitalPortion2, capitalPortion3, capitalPortion4,
                capitalPortion5, capitalPortionAutre, interetPortion1,
                interetPortion2, interetPortion3 , interetPortion4,
                interetPortion5, interetPortionAutre
            FROM DetailObligation
        ";

        /// <summary>
        /// Reads coutAnC, which INSERT_DETAIL_PLACEMENT does not supply.
        /// </summary>
        public const string SELECT_DETAILS_PLACEMENT = @"
            SELECT id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition,
                coutAnC, disposition, perteGain
            FROM DetailPlacement
        ";

        /// <summary>
        /// The basic placement columns plus courtTerme, placed between coutDisposition and coutAnC.
        /// </summary>
        public const string SELECT_DETAILS_PLACEMENT_AVEC_COURT_TERME = @"
            SELECT id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition, courtTerme,
                coutAnC, disposition, perteGain
            FROM DetailPlacementAvecCourtTerme
        ";

        /// <summary>
        /// Same layout as the court-terme variant, with justeValeur in the place of courtTerme.
        /// </summary>
        public const string SELECT_DETAILS_PLACEMENT_AVEC_JUSTE_VALEUR = @"
            SELECT id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition, justeValeur,
                coutAnC, disposition, perteGain
            FROM DetailPlacementAvecJusteValeur
        ";

        /// <summary>
        /// Adds gainsLatents after justeValeur, so everything from coutAnC onward sits one ordinal
        /// later than in the juste-valeur variant.
        /// </summary>
        public const string SELECT_DETAILS_PLACEMENT_AVEC_GAIN_LATENT = @"
            SELECT id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition, justeValeur, gainsLatents,
                coutAnC, disposition, perteGain
            FROM DetailPlacementAvecGainLatent
        ";

        /// <summary>
        /// The court-terme placement layout plus four columns at the end: imposeFed, imposeProv,
        /// reportFed and reportProv.
        /// </summary>
        public const string SELECT_DETAILS_PLACEMENT_PARTS = @"
            SELECT id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition, courtTerme,
                coutAnC, disposition, perteGain, imposeFed, imposeProv,
                reportFed, reportProv
            FROM DetailPlacementParts
        ";

        /// <summary>
        /// Two quantity, price and value triples, one ending in AnP and one ending in AnC.
        /// </summary>
        public const string SELECT_DETAILS_STOCK = @"
            SELECT id, instanceID, sousLigneId, codeGL, description,
                qtAnP, prixAnP, valueAnP, qtAnC, prixAnC, valueAnC
            FROM DetailStock
        ";

        /// <summary>
        /// Four quantity, price and value triples: Adm and NAdm, each for AnP and then for AnC.
        /// </summary>
        public const string SELECT_DETAILS_STOCK_AGRICOLE = @"
            SELECT id, instanceID, sousLigneId, codeGL, description,
                qtAdmAnP, prixAdmAnP, valueAdmAnP,
                qtNAdmAnP, prixNAdmAnP, valueNAdmAnP, 
                qtAdmAnC, prixAdmAnC, valueAdmAnC,
                qtNAdmAnC, prixNAdmAnC, valueNAdmAnC
            FROM DetailStockAgricole
        ";

        /// <summary>
        /// Adds a Rev triple to each year block, giving six triples: Adm, NAdm, Rev for AnP, then
        /// the same three for AnC.
        /// </summary>
        public const string SELECT_DETAILS_STOCK_AGRICOLE_REVENTE = @"
            SELECT id, instanceID, sousLigneId, codeGL, description,
                qtAdmAnP, prixAdmAnP, valueAdmAnP,
                qtNAdmAnP, prixNAdmAnP, valueNAdmAnP, 
                qtRevAnP, prixRevAnP, valueRevAnP, 
                qtAdmAnC, prixAdmAnC, valueAdmAnC,
                qtNAdmAnC, prixNAdmAnC, valueNAdmAnC,
                qtRevAnC, prixRevAnC, valueRevAnC
            FROM DetailStockAgricoleRevente
        ";

        /// <summary>
        /// Entry headers. The id here is what LigneEcriture rows hold in ecritureId.
        /// </summary>
        public const string SELECT_ECRITURES =
            @"
            SELECT id, ecritureType, renversement, description
            FROM Ecriture
        ";

        /// <summary>
        /// Has no id column of its own, so its rows are tied to an entry only through ecritureId.
        /// targetType and targetId together name the row that each debit or credit applies to.
        /// </summary>
        public const string SELECT_LIGNES_ECRITURE =
            @"
            SELECT ecritureId, targetType, targetId, debit, credit
            FROM LigneEcriture
        ";

        /// <summary>
        /// Automatic entries have no id column and are identified by ecritureAutomatiqueType. The
        /// same column links them to LigneEcritureAuto.
        /// </summary>
        public const string SELECT_ECRITURES_AUTO =
            @"
            SELECT ecritureAutomatiqueType, description
            FROM EcritureAuto
        ";

        /// <summary>
        /// Same shape as SELECT_LIGNES_ECRITURE, but keyed by ecritureAutomatiqueType instead of
        /// ecritureId.
        /// </summary>
        public const string SELECT_LIGNES_ECRITURE_AUTO =
            @"
            SELECT ecritureAutomatiqueType, targetType, targetId, debit, credit
            FROM LigneEcritureAuto
        ";

        public const string SELECT_ECRITURE_AUTO_SETTING =
            @"
            SELECT Enabled
            FROM EcritureAutoSettings
            WHERE LigneID = @LigneID
        ";

        private const string INSERT_SECTION = @"
            INSERT INTO Section(
                noSection, titre)
            VALUES(
                @noSection, @titre)
        ";

        /// <summary>
        /// No id is inserted for a ligne, unlike sous-lignes and details, which supply their own
        /// id. The values pair with the column list by position.
        /// </summary>
        private const string INSERT_LIGNE = @"
            INSERT INTO Ligne(
                noLigne, instanceID, libelle, balanceVerificationDebit,
                balanceVerificationCredit, operationDebit, 
                operationCredit, comparatifDebit, comparatifCredit)
            VALUES(
                @noLigne, @instanceID, @libelle, @balanceVerificationDebit,
                @balanceVerificationCredit, @operationDebit, 
                @operationCredit, @comparatifDebit, @comparatifCredit)
        ";

        private const string INSERT_SOUS_LIGNE = @"
            INSERT INTO SousLigne(
                id, instanceID, noLigne, noSousLigne, noIGRF, noTEDF, libelle,
                useBVDebitDefault, useBVCreditDefault, bVDebitDefault, bVCreditDefault,
                balanceVerificationDebit, balanceVerificationCredit, 
                operationDebit, operationCredit, 
                useComparatifDebitDefault, useComparatifCreditDefault, comparatifDebitDefault, comparatifCreditDefault,
                comparatifDebit, comparatifCredit, TauxImmo)
            VALUES(
                @id, @instanceID, @noLigne, @noSousLigne, @noIGRF, @noTEDF, @libelle,
                @useBVDebitDefault, @useBVCreditDefault, @bVDebitDefault, @bVCreditDefault,
                @balanceVerificationDebit, @balanceVerificationCredit, 
                @operationDebit, @operationCredit, 
                @useComparatifDebitDefault, @useComparatifCreditDefault, @comparatifDebitDefault, @comparatifCreditDefault,
                @comparatifDebit, @comparatifCredit, @TauxImmo)
        ";

        /// <summary>
        /// Loans are keyed by detailId and loaded for all details at once. capitalFin comes fifth
        /// here but last in INSERT_EMPRUNT, which only matters to readers that read by position.
        /// </summary>
        private const string SELECT_EMPRUNT = @"
                SELECT detailId, 
                     dateEmprunt, 
                     datePremierVersement, 
                     capitalEmprunte,
                     capitalFin,
                     tauxInteret, 
                     frequence,
                     duree
                FROM Emprunt";


        /// <summary>
        /// Mirrors SELECT_DETAILS_DEFAULT column for column, so what is read back matches what was
        /// written.
        /// </summary>
        private const string INSERT_DETAIL_DEFAULT = @"
            INSERT INTO DetailDefault(
                id, instanceID, sousLigneId, codeGL, description, debit, credit, comparatif2Debit, comparatif2Credit)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description, @debit, @credit, @comparatif2Debit, @comparatif2Credit)
        ";

        private const string INSERT_DETAIL_DEFAULT_PARTIE = @"
            INSERT INTO DetailDefaultPartie(
                id, instanceID, sousLigneId, codeGL, description, debit, credit, partiePersonnelle, comparatif2Debit, comparatif2Credit)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description, @debit, @credit, @partiePersonnelle, @comparatif2Debit, @comparatif2Credit)
        ";

        /// <summary>
        /// Mirrors SELECT_DETAILS_CIRCULATION exactly.
        /// </summary>
        private const string INSERT_DETAIL_CIRCULATION = @"
            INSERT INTO DetailCirculation(
                id, instanceID, sousLigneId, codeGL, description, debit, credit, 
                depotsCirculation, chequesCirculation)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description, @debit, @credit, 
                @depotsCirculation, @chequesCirculation)
        ";

        /// <summary>
        /// Nine values. Adding a column means extending both lists here and SELECT_DETAILS_ACTIONS.
        /// </summary>
        private const string INSERT_DETAIL_ACTIONS = @"
            INSERT INTO DetailActions(
                id, instanceID, sousLigneId, codeGL, description, 
                rachetees, emises, valeurUnitaire, nbr)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description, 
                @rachetees, @emises, @valeurUnitaire, @nbr)
        ";

        private const string INSERT_DETAIL_ACTIONS_RACHETABLES = @"
            INSERT INTO DetailActionsRachetables(
                id, instanceID, sousLigneId, codeGL, description, 
                rachetees, emises, valeurUnitaire, nbr, portion1, portion2, portion3, portion4, portion5)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description, 
                @rachetees, @emises, @valeurUnitaire, @nbr, @portion1, @portion2,@portion3, @portion4, @portion5)
        ";

        /// <summary>
        /// Mirrors SELECT_DETAILS_DETTE_COURT_TERME column for column.
        /// </summary>
        public const string INSERT_DETAIL_DETTE_COURT_TERME = @"
            INSERT INTO DetailDetteCourtTerme(
                id, instanceID, sousLigneId, codeGL, description,
                debit, credit, montantAutorise, tauxInteret,
                dateRenouvellement, garantie)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description,
                @debit, @credit, @montantAutorise, @tauxInteret,
                @dateRenouvellement, @garantie)
        ";

        /// <summary>
        /// Lists every column of SELECT_DETAILS_DETTE_LONG_TERME except soldeAnC.
        /// </summary>
        public const string INSERT_DETAIL_DETTE_LONG_TERME = @"
            INSERT INTO DetailDetteLongTerme(
                id, instanceID, sousLigneId, codeGL, description, 
                soldeAnP, newEmprunt, capitalRembourse,
                interetCapitaliseNew, renegociable, portion1,
                portion2, portion3, portion4, portion5, reporterNewEmpruntAuFlux)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description, 
                @soldeAnP, @newEmprunt, @capitalRembourse,
                @interetCapitaliseNew, @renegociable, @portion1,
                @portion2, @portion3, @portion4, @portion5,@reporterNewEmpruntAuFlux)
        ";

        /// <summary>
        /// Has no codeGL or description parameters, matching its SELECT.
        /// </summary>
        public const string INSERT_DETAIL_APPORT_REPORTE = @"
            INSERT INTO DetailApportReporte(
                id, instanceID, sousLigneId, 
                soldeAnP, newApport, amortissement,
                portionCourtTerme)
            VALUES(
                @id, @instanceID, @sousLigneId,
                @soldeAnP, @newApport, @amortissement,
                @portionCourtTerme)
        ";

        public const string INSERT_DETAIL_IMMOBILISATION = @"
            INSERT INTO DetailImmobilisation(
                id, instanceID, sousLigneId, codeGL, description, 
                tauxValue, tauxType, coutAnP, coutAcquisition, 
                coutDisposition, ammSoldeAnP, ammDepense, 
                ammDisposition, disposition, perteGain, montantDecaisse,dateAcquisition)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description, 
                @tauxValue, @tauxType, @coutAnP, @coutAcquisition, 
                @coutDisposition, @ammSoldeAnP, @ammDepense, 
                @ammDisposition, @disposition, @perteGain, @montantDecaisse, @dateAcquisition)
        ";

        public const string INSERT_DETAIL_OBLIGATION = @"            
            INSERT INTO DetailObligation(
                id, instanceID, sousLigneId, codeGL, description, 
                soldeAnP, newEmprunt, capitalRembourse,
                interetCapitaliseNew, renegociable, capitalPortion1,
                capitalPortion2, capitalPortion3, capitalPortion4,
                capitalPortion5, capitalPortionAutre, interetPortion1,
                interetPortion2, interetPortion3 , interetPortion4,
                interetPortion5, interetPortionAutre)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description, 
                @soldeAnP, @newEmprunt, @capitalRembourse,
                @interetCapitaliseNew, @renegociable, @capitalPortion1,
                @capitalPortion2, @capitalPortion3, @capitalPortion4,
                @capitalPortion5, @capitalPortionAutre, @interetPortion1,
                @interetPortion2, @interetPortion3 , @interetPortion4,
                @interetPortion5, @interetPortionAutre)
        ";

        /// <summary>
        /// Writes ten columns. coutAnC, which SELECT_DETAILS_PLACEMENT reads, is not among them.
        /// </summary>
        public const string INSERT_DETAIL_PLACEMENT = @"
            INSERT INTO DetailPlacement(
                id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition,
                disposition, perteGain)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description,
                @coutAnP, @coutAcquisition, @coutDisposition,
                @disposition, @perteGain)
        ";

        public const string INSERT_DETAIL_PLACEMENT_AVEC_COURT_TERME = @"
            INSERT INTO DetailPlacementAvecCourtTerme(
                id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition, courtTerme,
                disposition, perteGain)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description,
                @coutAnP, @coutAcquisition, @coutDisposition, @courtTerme,
                @disposition, @perteGain)
        ";

        public const string INSERT_DETAIL_PLACEMENT_AVEC_JUSTE_VALEUR = @"
            INSERT INTO DetailPlacementAvecJusteValeur(
                id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition, justeValeur,
                disposition, perteGain)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description,
                @coutAnP, @coutAcquisition, @coutDisposition, @justeValeur,
                @disposition, @perteGain)
        ";

        public const string INSERT_DETAIL_PLACEMENT_AVEC_GAIN_LATENT = @"
            INSERT INTO DetailPlacementAvecGainLatent(
                id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition, justeValeur, gainsLatents,
                disposition, perteGain)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description,
                @coutAnP, @coutAcquisition, @coutDisposition, @justeValeur, @gainsLatents,
                @disposition, @perteGain)
        ";
        /// <summary>
        /// The court-terme placement insert plus the federal and provincial impose and report
        /// values at the end.
        /// </summary>
        public const string INSERT_DETAIL_PLACEMENT_PARTS = @"
            INSERT INTO DetailPlacementParts(
                id, instanceID, sousLigneId, codeGL, description,
                coutAnP, coutAcquisition, coutDisposition, courtTerme,
                disposition, perteGain, imposeFed, imposeProv,
                reportFed, reportProv)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description,
                @coutAnP, @coutAcquisition, @coutDisposition, @courtTerme,
                @disposition, @perteGain, @imposeFed, @imposeProv,
                @reportFed, @reportProv)
        ";

        /// <summary>
        /// Writes both year triples (AnP and AnC) for quantity, price and value.
        /// </summary>
        public const string INSERT_DETAIL_STOCK = @"
            INSERT INTO DetailStock(
                id, instanceID, sousLigneId, codeGL, description,
                qtAnP, prixAnP, valueAnP,
                qtAnC, prixAnC, valueAnC)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description,
                @qtAnP, @prixAnP, @valueAnP,
                @qtAnC, @prixAnC, @valueAnC)            
        ";

        /// <summary>
        /// Writes the four triples in the same order as SELECT_DETAILS_STOCK_AGRICOLE.
        /// </summary>
        public const string INSERT_DETAIL_STOCK_AGRICOLE = @"
            INSERT INTO DetailStockAgricole(
                id, instanceID, sousLigneId, codeGL, description,
                qtAdmAnP, prixAdmAnP, valueAdmAnP,
                qtNAdmAnP, prixNAdmAnP, valueNAdmAnP,
                qtAdmAnC, prixAdmAnC, valueAdmAnC,
                qtNAdmAnC, prixNAdmAnC, valueNAdmAnC)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description,
                @qtAdmAnP, @prixAdmAnP, @valueAdmAnP,
                @qtNAdmAnP, @prixNAdmAnP, @valueNAdmAnP,
                @qtAdmAnC, @prixAdmAnC, @valueAdmAnC,
                @qtNAdmAnC, @prixNAdmAnC, @valueNAdmAnC)
        ";

        /// <summary>
        /// Writes the six triples in the same order as SELECT_DETAILS_STOCK_AGRICOLE_REVENTE: Adm,
        /// NAdm, Rev for AnP, then for AnC.
        /// </summary>
        public const string INSERT_DETAIL_STOCK_AGRICOLE_REVENTE = @"
            INSERT INTO DetailStockAgricoleRevente(
                id, instanceID, sousLigneId, codeGL, description,
                qtAdmAnP, prixAdmAnP, valueAdmAnP,
                qtNAdmAnP, prixNAdmAnP, valueNAdmAnP,
                qtRevAnP, prixRevAnP, valueRevAnP,
                qtAdmAnC, prixAdmAnC, valueAdmAnC,
                qtNAdmAnC, prixNAdmAnC, valueNAdmAnC,
                qtRevAnC, prixRevAnC, valueRevAnC)
            VALUES(
                @id, @instanceID, @sousLigneId, @codeGL, @description,
                @qtAdmAnP, @prixAdmAnP, @valueAdmAnP,
                @qtNAdmAnP, @prixNAdmAnP, @valueNAdmAnP,
                @qtRevAnP, @prixRevAnP, @valueRevAnP,
                @qtAdmAnC, @prixAdmAnC, @valueAdmAnC,
                @qtNAdmAnC, @prixNAdmAnC, @valueNAdmAnC,
                @qtRevAnC, @prixRevAnC, @valueRevAnC)
        ";

        public const string INSERT_EMPRUNT = @"
            INSERT INTO Emprunt(
                detailId, dateEmprunt, datePremierVersement, 
                capitalEmprunte, tauxInteret, frequence, duree, 
                capitalFin)
            VALUES(
                @detailId, @dateEmprunt, @datePremierVersement, 
                @capitalEmprunte, @tauxInteret, @frequence, 
                @duree, @capitalFin)
        ";

        public const string INSERT_ECRITURE =
            @"
            INSERT INTO Ecriture(
                id, ecritureType, renversement, description)
            VALUES(
                @id, @ecritureType, @renversement, @description)            
        ";

        public const string INSERT_LIGNE_ECRITURE =
            @"
            INSERT INTO LigneEcriture(
                ecritureId, targetType, targetId, debit, credit)
            VALUES(
                @ecritureId, @targetType, @targetId, @debit, @credit)            
        ";

        /// <summary>
        /// Writes only the type and description, because the type itself is the key of an automatic
        /// entry.
        /// </summary>
        public const string INSERT_ECRITURE_AUTO =
            @"
            INSERT INTO EcritureAuto(ecritureAutomatiqueType, description)
            VALUES(@ecritureAutomatiqueType, @description)            
        ";

        public const string INSERT_LIGNE_ECRITURE_AUTO =
            @"
            INSERT INTO LigneEcritureAuto(ecritureAutomatiqueType, targetType, targetId, debit, credit)
            VALUES(@ecritureAutomatiqueType, @targetType, @targetId, @debit, @credit)            
        ";

        /// <summary>
        /// Writes one settings row per call. SELECT_ECRITURE_AUTO_SETTING reads Enabled back by the
        /// same LigneID.
        /// </summary>
        public const string INSERT_ECRITURE_AUTO_SETTING =
            @"
            INSERT INTO EcritureAutoSettings(LigneID, Enabled)
            VALUES(@LigneID, @Enabled)            
        ";
        #endregion

        #region DAO fields

        /// <summary>
        /// Supplies the database manager and raises ConnectionReset, which the constructor hooks.
        /// </summary>
        private readonly IDatabaseManagerProvider databaseManagerProvider;
        /// <summary>
        /// Each repository below is built with a reference-equality comparer, so two distinct
        /// objects with equal contents are tracked separately. All four are emptied together by
        /// Reset.
        /// </summary>
        private readonly IdRepository<ISousLigne> sousLigneIdRepository;
        private readonly IdRepository<IDetail> detailIdRepository;
        private readonly IdRepository<IEcriture> ecritureIdRepository;
        private readonly IdRepository<ILigne> ligneIdRepository;
        /// <summary>
        /// Logging DAO given by the caller and stored as is.
        /// </summary>
        private readonly LogDao _LogDAO;

        #endregion

        /// <summary>
        /// Both arguments are stored without a null check, and databaseManagerProvider is
        /// dereferenced at once to subscribe to its event.
        /// </summary>
        public ChiffrierDao(IDatabaseManagerProvider databaseManagerProvider, LogDao _LogDAO)
        {
            this.databaseManagerProvider = databaseManagerProvider;
            this._LogDAO = _LogDAO;
            // All four repositories are created before the event subscription, so a reset raised
            // right after construction never finds a null repository.
            sousLigneIdRepository =
                new IdRepository<ISousLigne>(ReferenceEqualityComparer<ISousLigne>.Default);
            detailIdRepository =
                new IdRepository<IDetail>(ReferenceEqualityComparer<IDetail>.Default);
            ecritureIdRepository =
                new IdRepository<IEcriture>(ReferenceEqualityComparer<IEcriture>.Default);
            ligneIdRepository =
                new IdRepository<ILigne>(ReferenceEqualityComparer<ILigne>.Default);
            // The anonymous handler is not kept in a field, so it cannot be detached. The provider
            // keeps this DAO reachable for as long as the provider lives.
            databaseManagerProvider.ConnectionReset += delegate { Reset(); };
        }

        #region Methods

        /// <summary>
        /// Empties every id repository so that nothing recorded before a connection reset is
        /// reused. It runs through the ConnectionReset handler and can also be called directly.
        /// </summary>
        public void Reset()
        {
            // Locks on this instance, so code that takes the same lock sees all four repositories
            // cleared or none of them, never a partial reset.
            lock (this)
            {
                sousLigneIdRepository.Clear();
                detailIdRepository.Clear();
                ecritureIdRepository.Clear();
                ligneIdRepository.Clear();
            }
        }

        #endregion
    }
}
