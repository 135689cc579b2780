ALTER TABLE RenseignementsAgri ADD cessation_Enabled bit
GO;
UPDATE RenseignementsAgri SET cessation_Enabled = 0
GO;
ALTER TABLE RenseignementsAgri ADD cessation_Date datetime
