/*
 * Declares a feuille with a read-only ID and editable section, reviser and preparer names, plus a
 * DAO that fills or saves one feuille.
 */
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Feuilles
{
    public interface IFeuille
    {
        int ID { get; }
        string Section { get; set; }
        string RevisedBy { get; set; }
        string PreparedBy { get; set; }
    }

    public interface IFeuillesDao : IDaoBase<IFeuille>
    {
        void Fill(IFeuille feuille);
        void Save(IFeuille feuille);
    }
}
