CREATE TABLE Emprunt (
    detailId uniqueidentifier,
    dateEmprunt datetime,
    datePremierVersement datetime,
    capitalEmprunte float,
    capitalFin float,
    tauxInteret float,
    frequence int,
    duree int
)
