CREATE TABLE LinkedFiles (
    SousLigneID int,
    FilePath nvarchar(4000)
)
