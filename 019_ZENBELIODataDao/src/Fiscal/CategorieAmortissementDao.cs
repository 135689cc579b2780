/*
 * Reads and writes the depreciation rate of one category, a value and a rate type, in the
 * CategorieAmortissement table keyed by the category's Id, using commands from the injected
 * provider. Load fills Taux on an object the caller already has, and Save inserts a row only for a
 * rate entered by hand.
 */
using System;
using Commons;
using Commons.Serialization.Database;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Dao.Fiscal
{
    public class CategorieAmortissementDao : ICategorieAmortissementDao
    {
        private const String SelectCategorie = @"
            SELECT tauxValue, tauxType 
            FROM CategorieAmortissement 
            WHERE id = @id
        ";

        private const String InsertCategorie = @"
            INSERT INTO CategorieAmortissement(id, tauxValue, tauxType)
            VALUES(@id, @tauxValue, @tauxType)
        ";

        private readonly IDatabaseManagerProvider databaseManagerProvider;

        public CategorieAmortissementDao(IDatabaseManagerProvider databaseManagerProvider)
        {
            this.databaseManagerProvider = databaseManagerProvider;
        }

        public void Load(CategorieAmortissement categorie)
        {
            if (categorie == null)
            {
                throw new ArgumentNullException("categorie");
            }

            using (var command = this.databaseManagerProvider.CreateCommand(CategorieAmortissementDao.SelectCategorie))
            {
                using (var reader = command.AddParameter("@id", categorie.Id).ExecuteReader())
                {
                    // When no row matches the Id, the category is returned unchanged and no error
                    // is raised.
                    if (!reader.Read()) { return; }
                    // The value is read as Double and narrowed to Single, and the integer type
                    // column is cast back to the enum.
                    categorie.Taux = new TauxAmortissement(
                        (Single)(reader["tauxValue"].Cast<Double>()),
                        (TauxAmortissement.TauxAmortissementType)(reader["tauxType"].Cast<Int32>())
                    );
                }
            }
        }

        public void Save(CategorieAmortissement categorie)
        {
            // Null categories and categories whose rate is not manual are skipped silently, so
            // only manual rates ever get a row.
            if (categorie == null || !categorie.IsTauxManuel) { return; }

            using (var command = this.databaseManagerProvider.CreateCommand(CategorieAmortissementDao.InsertCategorie))
            {
                // This is always an INSERT; no existing row for the Id is checked or updated
                // first.
                command
                    .AddParameter("@id", categorie.Id)
                    .AddParameter("@tauxValue", categorie.Taux.Taux)
                    .AddParameter("@tauxType", categorie.Taux.TauxType.Cast<Int32>())
                    .ExecuteNonQuery();
            }
        }
    }
}
