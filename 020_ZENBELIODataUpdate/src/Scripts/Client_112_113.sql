ALTER TABLE Mandat ADD coutMarchandisesVendues bit
GO;
UPDATE Mandat SET coutMarchandisesVendues = 0
