CREATE TABLE DetailDefaultPartie (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    codeGL nvarchar(50),
    description nvarchar(4000),
    debit float,
    credit float,
    partiePersonnelle float
)
