CREATE TABLE Signataires (
    PersonneId uniqueidentifier,
    DocId nvarchar(255)
)
