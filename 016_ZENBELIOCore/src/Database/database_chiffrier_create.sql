CREATE TABLE Section (
    noSection nvarchar(50),
    titre nvarchar(4000)
)
GO;
CREATE TABLE Ligne (
    noLigne nvarchar(50),
    instanceID int,
    libelle nvarchar(4000),
    balanceVerificationDebit float,
    balanceVerificationCredit float,
    operationDebit float,
    operationCredit float,
    comparatifManuelDebit float,
    comparatifManuelCredit float,
    id uniqueidentifier
)
GO;
CREATE TABLE SousLigne (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    noLigne nvarchar(50),
    noSousLigne nvarchar(50),
    libelle nvarchar(4000),
    noIGRF nvarchar(50),
    noTEDF nvarchar(50),
    useBVDebitDefault bit,
    useBVCreditDefault bit,
    bVDebitDefault float,
    bVCreditDefault float,
    balanceVerificationDebit float,
    balanceVerificationCredit float,
    operationDebit float,
    operationCredit float,
    useComparatifDebitDefault bit,
    useComparatifCreditDefault bit,
    comparatifDebitDefault float,
    comparatifCreditDefault float,
    TauxImmo nvarchar(50),
    comparatifManuelDebit float,
    comparatifManuelCredit float,
    comparatifInitialDebit float,
    comparatifInitialCredit float,
    comparatif2Debit float,
    comparatif2Credit float,
    codeGL nvarchar(50)
)
GO;
CREATE TABLE DetailDefault (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    debit float,
    credit float,
    comparatif2Debit float,
    comparatif2Credit float
)
GO;
CREATE TABLE DetailDefaultPartie (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    debit float,
    credit float,
    partiePersonnelle float,
    comparatif2Debit float,
    comparatif2Credit float
)
GO;
CREATE TABLE DetailCirculation (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    debit float,
    credit float,
    depotsCirculation float,
    chequesCirculation float
)
GO;
CREATE TABLE DetailActions (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    rachetees float,
    emises float,
    valeurUnitaire float,
    nbr int
)
GO;
CREATE TABLE DetailActionsRachetables (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    rachetees float,
    emises float,
    valeurUnitaire float,
    nbr int,
    portion1 float,
    portion2 float,
    portion3 float,
    portion4 float,
    portion5 float
)
GO;
CREATE TABLE DetailDetteCourtTerme (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    debit float,
    credit float,
    montantAutorise float,
    tauxInteret nvarchar(50),
    dateRenouvellement datetime,
    garantie nvarchar(4000)
)
GO;
CREATE TABLE DetailDetteLongTerme (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    soldeAnP float,
    newEmprunt float,
    capitalRembourse float,
    soldeAnC float,
    interetCapitaliseNew float,
    renegociable float,
    portion1 float,
    portion2 float,
    portion3 float,
    portion4 float,
    portion5 float,
    reporterNewEmpruntAuFlux bit
)
GO;
CREATE TABLE DetailObligation (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    soldeAnP float,
    newEmprunt float,
    capitalRembourse float,
    soldeAnC float,
    interetCapitaliseNew float,
    renegociable float,
    capitalPortion1 float,
    capitalPortion2 float,
    capitalPortion3 float,
    capitalPortion4 float,
    capitalPortion5 float,
    capitalPortionAutre float,
    interetPortion1 float,
    interetPortion2 float,
    interetPortion3 float,
    interetPortion4 float,
    interetPortion5 float,
    interetPortionAutre float
)
GO;
CREATE TABLE DetailImmobilisation (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    tauxValue float,
    tauxType int,
    coutAnP float,
    coutAcquisition float,
    coutDisposition float,
    ammSoldeAnP float,
    ammDepense float,
    ammDisposition float,
    disposition float,
    perteGain float,
    montantDecaisse float,
    dateAcquisition datetime
)
GO;
CREATE TABLE DetailPlacement (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    coutAnP float,
    coutAcquisition float,
    coutDisposition float,
    coutAnC float,
    disposition float,
    perteGain float
)
GO;
CREATE TABLE DetailPlacementAvecCourtTerme (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    coutAnP float,
    coutAcquisition float,
    coutDisposition float,
    courtTerme float,
    coutAnC float,
    disposition float,
    perteGain float
)
GO;
CREATE TABLE DetailPlacementAvecJusteValeur (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    coutAnP float,
    coutAcquisition float,
    coutDisposition float,
    justeValeur float,
    coutAnC float,
    disposition float,
    perteGain float
)
GO;
CREATE TABLE DetailPlacementAvecGainLatent (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    coutAnP float,
    coutAcquisition float,
    coutDisposition float,
    justeValeur float,
    gainsLatents float,
    coutAnC float,
    disposition float,
    perteGain float
)
GO;
CREATE TABLE DetailPlacementParts (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    coutAnP float,
    coutAcquisition float,
    coutDisposition float,
    courtTerme float,
    coutAnC float,
    disposition float,
    perteGain float,
    imposeFed float,
    imposeProv float,
    reportFed float,
    reportProv float
)
GO;
CREATE TABLE DetailStock (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    qtAnP float,
    prixAnP float,
    valueAnP float,
    qtAnC float,
    prixAnC float,
    valueAnC float
)
GO;
CREATE TABLE DetailStockAgricole (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    qtAdmAnP float,
    prixAdmAnP float,
    valueAdmAnP float,
    qtNAdmAnP float,
    prixNAdmAnP float,
    valueNAdmAnP float,
    qtAdmAnC float,
    prixAdmAnC float,
    valueAdmAnC float,
    qtNAdmAnC float,
    prixNAdmAnC float,
    valueNAdmAnC float
)
GO;
CREATE TABLE DetailStockAgricoleRevente (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    qtAdmAnP float,
    prixAdmAnP float,
    valueAdmAnP float,
    qtNAdmAnP float,
    prixNAdmAnP float,
    valueNAdmAnP float,
    qtRevAnP float,
    prixRevAnP float,
    valueRevAnP float,
    qtAdmAnC float,
    prixAdmAnC float,
    valueAdmAnC float,
    qtNAdmAnC float,
    prixNAdmAnC float,
    valueNAdmAnC float,
    qtRevAnC float,
    prixRevAnC float,
    valueRevAnC float
)
GO;
CREATE TABLE DetailApportReporte (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    soldeAnP float,
    newApport float,
    amortissement float,
    portionCourtTerme float
)
GO;
CREATE TABLE Emprunt (
    detailId uniqueidentifier,
    dateEmprunt datetime,
    datePremierVersement datetime,
    capitalEmprunte float,
    capitalFin float,
    tauxInteret float,
    frequence int,
    duree int
)
GO;
CREATE TABLE Ecriture (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    ecritureType int,
    renversement bit,
    description nvarchar(4000)
)
GO;
CREATE TABLE LigneEcriture (
    ecritureId uniqueidentifier,
    targetType int,
    targetId uniqueidentifier,
    debit float,
    credit float
)
GO;
CREATE TABLE EcritureAuto (
    ecritureAutomatiqueType int,
    description nvarchar(4000)
)
GO;
CREATE TABLE LigneEcritureAuto (
    ecritureAutomatiqueType int,
    targetType int,
    targetId nvarchar(100),
    debit float,
    credit float
)
GO;
CREATE TABLE EcritureAutoSettings (
    LigneID nvarchar(100),
    Enabled bit
)
GO;
CREATE TABLE ImmoFiscale (
    sousLigneId int,
    categorie nvarchar(50),
    categoriePNA nvarchar(50),
    coutAnP float,
    coutAcquisition float,
    coutAjustement float,
    coutDisposition float,
    coutAnC float,
    coutAnPPNA float,
    coutAcquisitionPNA float,
    coutAjustementPNA float,
    coutDispositionPNA float,
    coutAnCPNA float,
    ammSoldeAnP float,
    ammDepense float,
    ammAjustement float,
    ammSoldeAnC float,
    coutAnPConvert float,
    ammSoldeAnPConvert float,
    coutAnPConvertPNA float,
    ceduleType int
)
GO;
CREATE TABLE DetailImmoFiscale (
    detailId int,
    categorie nvarchar(50),
    categoriePNA nvarchar(50),
    coutAnP float,
    coutAcquisition float,
    coutAjustement float,
    coutDisposition float,
    coutAnC float,
    coutAnPPNA float,
    coutAcquisitionPNA float,
    coutAjustementPNA float,
    coutDispositionPNA float,
    coutAnCPNA float,
    ammSoldeAnP float,
    ammDepense float,
    ammAjustement float,
    ammSoldeAnC float,
    coutAnPConvert float,
    ammSoldeAnPConvert float,
    coutAnPConvertPNA float,
    ceduleType int
)
GO;
CREATE TABLE CategorieAmortissement (
    id nvarchar(50),
    tauxValue float,
    tauxType int
)
GO;
CREATE TABLE PartiePersonnelle (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    partieType int,
    pourcentage float,
    montant float
)
GO;
CREATE TABLE FeuillesMaitresses (
    ID int,
    SectionID nvarchar(50),
    Notes ntext,
    PreparePar nvarchar(100),
    RevisePar nvarchar(100)
)
GO;
CREATE TABLE FeuilleMaitresseLignes (
    SousLigneID int,
    Ref nvarchar(100),
    Notes ntext
)
GO;
CREATE TABLE LinkedFiles (
    SousLigneID int,
    FilePath nvarchar(4000)
)
GO;
CREATE TABLE Sequences (
    SequenceID int,
    CurrentValue int
)
GO;
CREATE TABLE Logs (
    InstanceID int,
    Type int,
    Source nvarchar(255),
    TimeStamp datetime,
    Description ntext
)
