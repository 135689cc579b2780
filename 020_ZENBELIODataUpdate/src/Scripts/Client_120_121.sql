CREATE TABLE LettreParagraphePart (
    lettreId nvarchar(100),
    paragrapheId nvarchar(100),
    paragraphePartId nvarchar(100),
    value ntext
)
