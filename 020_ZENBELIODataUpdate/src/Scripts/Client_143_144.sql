CREATE TABLE RenseignementsAgri (
    cat_Enabled bit,
    cat_Prod_Cause int,
    cat_Prod_Production nvarchar(255),
    cat_Prod_Explication ntext,
    cat_RevDep_Cause int,
    cat_RevDep_Production nvarchar(255),
    cat_RevDep_Explication ntext,
    modif_Juridique_Courante bit,
    modif_Juridique_Suivante bit
)
