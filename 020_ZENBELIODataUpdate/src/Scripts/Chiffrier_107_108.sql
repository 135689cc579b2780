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
