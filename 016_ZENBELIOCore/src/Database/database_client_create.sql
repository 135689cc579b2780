CREATE TABLE EntrepriseClient (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    raisonSociale nvarchar(255),
    natureActivites int,
    entiteJuridique int,
    juridiction bit,
    dateCreation datetime,
    personneRessourceId uniqueidentifier,
    comptableResponsableId uniqueidentifier,
    comptableSignataireId uniqueidentifier,
    informationContactId uniqueidentifier,
    memo ntext,
    idDossier nvarchar(255),
    resumeExploitation ntext,
    periodesId uniqueidentifier,
    numerosFederauxId uniqueidentifier,
    numerosProvinciauxId uniqueidentifier,
    numerosAgricolesId uniqueidentifier,
    dateSignatureDalteRio datetime,
    dateSignatureResolutionsAnnuelles datetime,
    dateSignatureDateReelleProduction datetime,
    mandatId uniqueidentifier
)
GO;
CREATE TABLE EntrepriseClientProprietaires (
    entrepriseId uniqueidentifier,
    proprietaireId uniqueidentifier
)
GO;
CREATE TABLE Periodes (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    anneeFiscaleUnique bit,
    courantDebut datetime,
    courantFin datetime,
    precedentDebut datetime,
    precedentFin datetime,
    anneeFlottante bit
)
GO;
CREATE TABLE NumerosFederaux (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    noEntreprise nvarchar(50),
    noTPS nvarchar(50),
    noCompteEmployeur nvarchar(50),
    noIdentSociete nvarchar(50),
    dateImmatriculation datetime
)
GO;
CREATE TABLE NumerosProvinciaux (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    noEntreprise nvarchar(50),
    noIdentSociete nvarchar(50),
    noTVQ nvarchar(50),
    noCSST nvarchar(50),
    noCompteEmployeur nvarchar(50),
    noNEQ nvarchar(50),
    dateImmatriculation datetime
)
GO;
CREATE TABLE NumerosAgricoles (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    NIM nvarchar(50),
    FADQ nvarchar(50),
    Authentification nvarchar(50)
)
GO;
CREATE TABLE Mandat (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    mentionText ntext,
    mentionPagesDalteRio bit,
    mentionPageTitre bit,
    imprimerBilan bit,
    imprimerFlux bit,
    bilanOuverture bit,
    ceduleFiscaleProvEqualsFed bit,
    typeRapport int,
    methodeComptabilite int,
    typeComptabilite int,
    amortissementCummule int,
    coutMarchandisesVendues bit,
    transformationFabrication bit,
    comptableUnique bit,
    typeDalteRio int,
    imprimerAnnexeChiffreAffaire bit,
    imprimerChiffreAffaireDansAnnexeChiffreAffaire bit,
    imprimerBnr bit,
    imprimerRD bit,
    imprimerAgri bit
)
GO;
CREATE TABLE Personne (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    appellationId uniqueidentifier,
    nom nvarchar(100),
    prenom nvarchar(100),
    informationContactId uniqueidentifier,
    Notes ntext,
    titre nvarchar(100)
)
GO;
CREATE TABLE InformationContact (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    telecopieur nvarchar(50),
    telephone nvarchar(50),
    telephonePoste nvarchar(20),
    autreTelephone nvarchar(50),
    autreTelephonePoste nvarchar(20),
    email nvarchar(255),
    adresseId uniqueidentifier
)
GO;
CREATE TABLE Adresse (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    adresseLigne1 nvarchar(255),
    adresseLigne2 nvarchar(255),
    ville nvarchar(100),
    region nvarchar(100),
    pays nvarchar(100),
    codePostal nvarchar(20)
)
GO;
CREATE TABLE Actionnaire (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    fonctions int,
    pourcentageParts float,
    personneId uniqueidentifier
)
GO;
CREATE TABLE Administrateur (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    fonctions int,
    personneId uniqueidentifier
)
GO;
CREATE TABLE Associe (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    nas nvarchar(20),
    pourcentageRetraits float,
    pourcentageParts float,
    personneId uniqueidentifier
)
GO;
CREATE TABLE ProprietaireUnique (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    nas nvarchar(20),
    personneId uniqueidentifier
)
GO;
CREATE TABLE Signataires (
    PersonneId uniqueidentifier,
    DocId nvarchar(255)
)
GO;
CREATE TABLE Comptes (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    institutionId uniqueidentifier,
    conseillerId uniqueidentifier,
    noCompte nvarchar(100)
)
GO;
CREATE TABLE Travaux (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    fournisseurId uniqueidentifier,
    montant float
)
GO;
CREATE TABLE Contingents (
    Type int,
    Description nvarchar(255),
    Quantite real
)
GO;
CREATE TABLE Superficies (
    Type int,
    Description nvarchar(255),
    Quantite real
)
GO;
CREATE TABLE UnitesProductives (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    UPID int,
    Rendement float,
    PrixUnitaire float,
    CourantValeur float,
    CourantQuantite float,
    PrecedentValeur float,
    PrecedentQuantite float,
    Notes ntext
)
GO;
CREATE TABLE RenseignementsAgri (
    cat_Enabled bit,
    cat_Prod_Cause int,
    cat_Prod_Production nvarchar(255),
    cat_Prod_Explication ntext,
    cat_RevDep_Cause int,
    cat_RevDep_Production nvarchar(255),
    cat_RevDep_Explication ntext,
    modif_Juridique_Courante bit,
    modif_Juridique_Suivante bit,
    cessation_Enabled bit,
    cessation_Date datetime,
    consommation_Grains int
)
GO;
CREATE TABLE VentesHorsQuebec (
    province nvarchar(100),
    montant float
)
GO;
CREATE TABLE LettreParagraphe (
    lettreId nvarchar(100),
    paragrapheId nvarchar(100),
    activated bit
)
GO;
CREATE TABLE LettreParagraphePart (
    lettreId nvarchar(100),
    paragrapheId nvarchar(100),
    paragraphePartId nvarchar(100),
    value ntext
)
GO;
CREATE TABLE NotesOrder (
    documentId nvarchar(100),
    orderIndex int
)
GO;
CREATE TABLE EtatsRowPageBreak (
    etatId nvarchar(100),
    rowId nvarchar(255)
)
GO;
CREATE TABLE Feuilles (
    ID int,
    SectionID nvarchar(50),
    PreparePar nvarchar(100),
    RevisePar nvarchar(100)
)
GO;
CREATE TABLE ReportDataTableIndex (
    tableName nvarchar(100),
    dataType nvarchar(1000)
)
