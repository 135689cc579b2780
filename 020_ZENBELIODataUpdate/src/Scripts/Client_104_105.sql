CREATE TABLE Comptes (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    institutionId uniqueidentifier,
    conseillerId uniqueidentifier,
    noCompte nvarchar(100)
)
