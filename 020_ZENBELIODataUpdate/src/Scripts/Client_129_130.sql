ALTER TABLE Periodes ADD anneeFlottante bit
GO;
UPDATE Periodes SET anneeFlottante = 0
