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
