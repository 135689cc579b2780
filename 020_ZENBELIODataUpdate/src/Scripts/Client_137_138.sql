CREATE TABLE NumerosAgricoles (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    NIM nvarchar(50),
    FADQ nvarchar(50),
    Authentification nvarchar(50)
)
