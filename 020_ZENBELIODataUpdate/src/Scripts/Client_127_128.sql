ALTER TABLE Mandat ADD imprimerBnr bit
GO;
UPDATE Mandat SET imprimerBnr = 0
