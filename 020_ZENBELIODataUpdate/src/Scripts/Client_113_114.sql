ALTER TABLE Mandat ADD transformationFabrication bit
GO;
UPDATE Mandat SET transformationFabrication = 0
