/*
 * Template of a sub-line: a label and reference numbers, with no children and, unlike the other
 * models, no ICloneable.
 */
namespace ZENBELIO.Data.Chiffrier.Model
{
    public interface ISousLigneModel : IModelItem
    {
        string Libelle { get; set; }
        string NoTEDF { get; set; }
        string NoIGRF { get; set; }
        string NoAcIGRF { get; set; }
        string Agri { get; set; }
    }
}
