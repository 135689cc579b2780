/*
 * Declares Reset, Load and Save for a single Lettre.
 */
using ZENBELIO.Documents.Lettres;

namespace ZENBELIO.Data.Dao.Lettres
{
    public interface ILettreDao
    {
        void Reset();
        void Load(Lettre lettre);
        void Save(Lettre lettre);
    }
}
