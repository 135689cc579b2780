CREATE TABLE NotesOrder (
    documentId nvarchar(100),
    orderIndex int
)
