/*
 * Carries a loan's short-term capital and interest amounts for five numbered years, and wraps a
 * loan together with those amounts as event data.
 */
using System;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Dette
{
    /// <summary>
    /// Classe représentant les portions capital et intérêt court terme pour chacune des 5 années sur l'état de la dette.
    /// </summary>
    public class DettePortionCourtTerme
    {
        /// <summary>
        /// The number in each name pairs a capital portion with the interest portion of the same
        /// year, and no property is given a value by default.
        /// </summary>
        public Montant CapitalPortion1 { get; set; }
        public Montant CapitalPortion2 { get; set; }
        public Montant CapitalPortion3 { get; set; }
        public Montant CapitalPortion4 { get; set; }
        public Montant CapitalPortion5 { get; set; }
        public Montant InteretPortion1 { get; set; }
        public Montant InteretPortion2 { get; set; }
        public Montant InteretPortion3 { get; set; }
        public Montant InteretPortion4 { get; set; }
        public Montant InteretPortion5 { get; set; }

    }

    public class DettePortionCourtTermeEventArgs : EventArgs
    {
        private Emprunt _Emprunt;
        public DettePortionCourtTerme PortionCourtTerme { get; set; }
        public Emprunt Emprunt
        {
            get => _Emprunt;
            set => _Emprunt = value;
        }

        /// <summary>
        /// Only the loan is taken here, so PortionCourtTerme stays unset until it is assigned
        /// afterwards.
        /// </summary>
        public DettePortionCourtTermeEventArgs(Emprunt _Emprunt)
        {
            this._Emprunt = _Emprunt;
        }
    }
}
