ALTER TABLE Mandat ADD typeDalteRio int
GO;
UPDATE Mandat SET typeDalteRio = 0
