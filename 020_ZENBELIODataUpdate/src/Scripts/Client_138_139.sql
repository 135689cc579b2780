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
