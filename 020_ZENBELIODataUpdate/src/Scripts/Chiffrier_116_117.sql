CREATE TABLE PartiePersonnelle (
    id uniqueidentifier NOT NULL PRIMARY KEY,
    partieType int,
    pourcentage float,
    montant float
)
