CREATE TABLE EcritureAuto (
    ecritureAutomatiqueType int,
    description nvarchar(4000)
)
GO;
CREATE TABLE LigneEcritureAuto (
    ecritureAutomatiqueType int,
    targetType int,
    targetId nvarchar(100),
    debit float,
    credit float
)
