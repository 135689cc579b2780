CREATE TABLE DetailApportReporte (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    instanceID int,
    sousLigneId uniqueidentifier,
    soldeAnP float,
    newApport float,
    amortissement float,
    portionCourtTerme float
)
