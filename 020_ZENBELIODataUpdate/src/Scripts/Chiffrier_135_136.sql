ALTER TABLE SousLigne ADD comparatifInitialDebit float
GO;
ALTER TABLE SousLigne ADD comparatifInitialCredit float
