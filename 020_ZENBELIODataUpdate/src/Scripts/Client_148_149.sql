ALTER TABLE RenseignementsAgri ADD consommation_Grains int
GO;
UPDATE RenseignementsAgri SET consommation_Grains = 0
