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
