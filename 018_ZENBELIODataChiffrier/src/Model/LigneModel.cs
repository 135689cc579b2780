/*
 * Describes one worksheet line: its type, number, label, reference numbers and flags, plus an
 * ordered list of sub-line models. Outside code can enumerate the sub-lines, and only internal
 * code can change them. Clone copies the line's own settings without its sub-lines.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Model
{
    public class LigneModel : ModelItem, ILigneModel
    {
        public LigneType LigneType { get; set; }

        /// <summary>
        /// No separate field: the line number is the ModelID inherited from ModelItem, so setting
        /// either one changes both.
        /// </summary>
        public string NoLigne
        {
            get => ModelID;
            set => ModelID = value;
        }
        public string Libelle { get; set; }
        public string NoIGRF { get; set; }
        public string NoT1 { get; set; }
        public string Agri { get; set; }
        public string NoTEDF { get; set; }
        public string NoAcIGRF { get; set; }
        public string ImmoType { get; set; }
        public string NoLigneDestineVente { get; set; }
        public bool AllowDynamic { get; set; }
        public bool PosteInverse { get; set; }
        public bool BilanZero { get; set; }
        public bool TEDFInherit { get; set; }
        public string CategorieFiscale { get; set; }
        public TauxAmortissement TauxDefaut { get; set; }
        public PartieType PartieType { get; set; }

        private List<ISousLigneModel> _Items;

        public IEnumerator<ISousLigneModel> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        /// <summary>
        /// Empties only the label and two reference numbers, so the other string properties start
        /// null.
        /// </summary>
        public LigneModel()
        {
            LigneType = LigneType.Default;
            Libelle = string.Empty;
            NoIGRF = string.Empty;
            NoTEDF = string.Empty;
            _Items = new List<ISousLigneModel>();
        }

        internal void Add(ISousLigneModel _Item)
        {
            _Items.Add(_Item);
        }

        internal void AddRange(IEnumerable<ISousLigneModel> _Items)
        {
            this._Items.AddRange(_Items);
        }

        internal void Remove(ISousLigneModel _Item)
        {
            _Items.Remove(_Item);
        }

        /// <summary>
        /// Copies identity, constraints, type, label and several reference numbers. NoT1,
        /// PosteInverse, BilanZero, TEDFInherit, CategorieFiscale, TauxDefaut, PartieType and the
        /// sub-lines are not carried over, so the copy starts with an empty list.
        /// </summary>
        public object Clone()
        {
            return new LigneModel { ModelID = ModelID, AllowedConstraints = AllowedConstraints, LigneType = LigneType, NoLigne = NoLigne, Libelle = Libelle, NoIGRF = NoIGRF, NoTEDF = NoTEDF, Agri = Agri, NoAcIGRF = NoAcIGRF, ImmoType = ImmoType, NoLigneDestineVente = NoLigneDestineVente, AllowDynamic = AllowDynamic };
        }
    }
}
