ALTER TABLE Personne ADD titre nvarchar(100)
