ALTER TABLE Mandat ADD imprimerChiffreAffaireDansAnnexeChiffreAffaire bit
GO;
UPDATE Mandat SET imprimerChiffreAffaireDansAnnexeChiffreAffaire = 0
