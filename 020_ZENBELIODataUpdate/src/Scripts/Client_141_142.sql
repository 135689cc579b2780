CREATE TABLE UnitesProductives (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    UPID int,
    Rendement float,
    PrixUnitaire float,
    CourantValeur float,
    CourantQuantite float,
    PrecedentValeur float,
    PrecedentQuantite float
)
