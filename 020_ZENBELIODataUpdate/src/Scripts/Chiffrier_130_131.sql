CREATE TABLE FeuillesMaitresses (
    ID int,
    SectionID nvarchar(50),
    Notes ntext,
    PreparePar nvarchar(100),
    RevisePar nvarchar(100)
)
GO;
CREATE TABLE FeuilleMaitresseLignes (
    SousLigneID int,
    Ref nvarchar(100),
    Notes ntext
)
