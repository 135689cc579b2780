ALTER TABLE Mandat ADD imprimerAnnexeChiffreAffaire bit
GO;
UPDATE Mandat SET imprimerAnnexeChiffreAffaire = 0
