ALTER TABLE Feuilles ADD PreparePar nvarchar(100)
GO;
ALTER TABLE Feuilles ADD RevisePar nvarchar(100)
