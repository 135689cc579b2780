ALTER TABLE SousLigne ADD comparatif2Debit float
GO;
ALTER TABLE SousLigne ADD comparatif2Credit float
GO;
ALTER TABLE DetailDefault ADD comparatif2Debit float
GO;
ALTER TABLE DetailDefault ADD comparatif2Credit float
GO;
ALTER TABLE DetailDefaultPartie ADD comparatif2Debit float
GO;
ALTER TABLE DetailDefaultPartie ADD comparatif2Credit float
