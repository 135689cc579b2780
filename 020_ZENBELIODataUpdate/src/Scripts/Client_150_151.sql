CREATE TABLE Feuilles (
    ID int,
    SectionID nvarchar(50)
)
