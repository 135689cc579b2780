/*
 * Declares loading into and saving of a single CategorieAmortissement object.
 */
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Data.Dao.Fiscal
{
    public interface ICategorieAmortissementDao
    {
        void Load(CategorieAmortissement categorie);
        void Save(CategorieAmortissement categorie);
    }
}
