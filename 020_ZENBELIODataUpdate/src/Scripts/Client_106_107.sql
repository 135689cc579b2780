CREATE TABLE Travaux (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    fournisseurId uniqueidentifier,
    montant float
)
