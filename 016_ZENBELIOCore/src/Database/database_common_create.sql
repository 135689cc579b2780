CREATE TABLE Appellation (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    complet nvarchar(100),
    abbrege nvarchar(50),
    feminin bit
)
GO;
CREATE TABLE Entreprise (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    raisonSociale nvarchar(255),
    informationContactId uniqueidentifier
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
CREATE TABLE Comptable (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    cabinetId uniqueidentifier,
    regroupementProfessionnel nvarchar(255),
    noPermis nvarchar(50),
    utiliserContactCabinet bit,
    signatureFilePath nvarchar(1000),
    personneId uniqueidentifier
)
GO;
CREATE TABLE ConseillerFinancier (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    institutionFinanciereId uniqueidentifier,
    utiliserContactInstitutionFinanciere bit,
    personneId uniqueidentifier
)
GO;
CREATE TABLE InstitutionFinanciere (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    entrepriseId uniqueidentifier
)
GO;
CREATE TABLE Fournisseurs (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    entrepriseId uniqueidentifier,
    personneId uniqueidentifier,
    TVQ nvarchar(50),
    NAS nvarchar(20)
)
