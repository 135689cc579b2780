CREATE TABLE ReportDataTableIndex (
    tableName nvarchar(100),
    dataType nvarchar(1000)
)
