CREATE TABLE LettreParagraphe (
    lettreId nvarchar(100),
    paragrapheId nvarchar(100),
    activated bit
)
