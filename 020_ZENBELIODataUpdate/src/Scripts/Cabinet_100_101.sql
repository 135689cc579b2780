ALTER TABLE Personne ADD Notes ntext
GO;
ALTER TABLE Personne ADD titre nvarchar(100)
