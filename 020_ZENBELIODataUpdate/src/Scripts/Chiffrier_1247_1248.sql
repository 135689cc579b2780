ALTER TABLE DetailDetteLongTerme ADD reporterNewEmpruntAuFlux bit
GO;
UPDATE DetailDetteLongTerme SET reporterNewEmpruntAuFlux = 0
