ALTER TABLE Personne ADD Notes ntext
