ALTER TABLE Mandat ADD imprimerAgri bit
GO;
UPDATE Mandat SET imprimerAgri = 0
