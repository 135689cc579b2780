/*
 * Leaf of the model tree: a sub-line's label and reference numbers, with no children. The
 * constructor empties four strings, while NoAcIGRF and NoT1 start null.
 */
namespace ZENBELIO.Data.Chiffrier.Model
{
    public class SousLigneModel : ModelItem, ISousLigneModel
    {
        public string Libelle { get; set; }
        public string NoIGRF { get; set; }
        public string NoTEDF { get; set; }
        public string Agri { get; set; }
        public string NoAcIGRF { get; set; }
        public string NoT1 { get; set; }

        public SousLigneModel()
        {
            Libelle = string.Empty;
            NoTEDF = string.Empty;
            NoIGRF = string.Empty;
            Agri = string.Empty;
        }
    }
}
