CREATE TABLE CategorieAmortissement (
    id nvarchar(50),
    tauxValue float,
    tauxType int
)
