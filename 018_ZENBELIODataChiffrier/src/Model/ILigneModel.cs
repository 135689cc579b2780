/*
 * Declares the template of a line: its LigneType, number, labels and reference numbers, boolean
 * switches, fiscal category, default rate and PartieType. It enumerates its ISousLigneModel
 * children and is cloneable.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier.Contraintes;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using TauxAmortissement=ZENBELIO.Data.Types.TauxAmortissement;

namespace ZENBELIO.Data.Chiffrier.Model
{
    public interface ILigneModel : IModelItem, IEnumerable<ISousLigneModel>, ICloneable
    {
        LigneType LigneType { get; set; }
        string NoLigne { get; set; }
        string Libelle { get; set; }
        string NoIGRF { get; set; }
        string NoT1 { get; set; }
        string NoTEDF { get; set; }
        string Agri { get; set; }
        string NoAcIGRF { get; set; }
        string ImmoType { get; set; }
        string NoLigneDestineVente { get; set; }
        bool AllowDynamic { get; set; }
        bool PosteInverse { get; set; }
        bool BilanZero { get; set; }
        bool TEDFInherit { get; set; }
        string CategorieFiscale { get; set; }
        TauxAmortissement TauxDefaut { get; set; }
        PartieType PartieType { get; set; }
    }
}
