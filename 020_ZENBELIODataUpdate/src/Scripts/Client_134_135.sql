ALTER TABLE Mandat ADD imprimerRD bit
GO;
UPDATE Mandat SET imprimerRD = 0
