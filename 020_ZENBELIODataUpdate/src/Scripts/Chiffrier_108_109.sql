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
