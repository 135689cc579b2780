CREATE TABLE VentesHorsQuebec (
    province nvarchar(100),
    montant float
)
