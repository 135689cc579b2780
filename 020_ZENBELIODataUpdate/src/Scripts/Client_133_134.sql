CREATE TABLE EtatsRowPageBreak (
    etatId nvarchar(100),
    rowId nvarchar(255)
)
