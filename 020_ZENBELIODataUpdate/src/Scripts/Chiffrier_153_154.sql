ALTER TABLE SousLigne ADD codeGL nvarchar(50)
