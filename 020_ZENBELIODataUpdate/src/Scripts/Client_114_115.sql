ALTER TABLE Mandat ADD comptableUnique bit
GO;
UPDATE Mandat SET comptableUnique = 0
