CREATE TABLE EcritureAutoSettings (
    LigneID nvarchar(100),
    Enabled bit
)
