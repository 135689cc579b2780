ALTER TABLE ImmoFiscale ADD ceduleType int
GO;
ALTER TABLE DetailImmoFiscale ADD ceduleType int
