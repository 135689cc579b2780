using System;
using System.Collections.Generic;

namespace Chiffrier
{
    /// <summary>
    /// One line of the old worksheet. Type 10 marks a section heading. The "Original" values are
    /// those of the line model, so a difference means the user changed them.
    /// </summary>
    [Serializable()]
    public class Ligne
    {
        /// <summary>
        /// A detail row typed under a line (bank reconciliation, shares, short-term debt or a
        /// plain debit/credit row).
        /// </summary>
        [Serializable()]
        public class Details
        {
            public string Libelle { get; set; }
            public double Debit { get; set; }
            public double Credit { get; set; }
            public double Depots { get; set; }
            public double Cheques { get; set; }
            public int NbrActions { get; set; }
            public double ValeurAction { get; set; }
            public string DateRenouvellement { get; set; }
            public string Garanti { get; set; }
            public double MontantAuthoriser { get; set; }
            public string TexteInteret { get; set; }
        }

        public List<Details> details = new List<Details>();

        private List<byte> _ColonneManuel = new List<byte>();

        public int NoLigne { get; set; }
        public int NoLigneAffiche { get; set; }
        public int Type { get; set; }
        public string Libelle { get; set; }
        public string LibelleOriginal { get; set; }
        public string CodeClient { get; set; }
        public int NoIGRF { get; set; }
        public int IGRFOriginal { get; set; }
        public bool LigneACImmo { get; set; }

        public double CourantDebit { get; set; }
        public double CourantCredit { get; set; }
        public double BalanceDebit { get; set; }
        public double BalanceCredit { get; set; }
        public double BilanComparatifDebit { get; set; }
        public double BilanComparatifCredit { get; set; }
        public double RegularisationDebit { get; set; }
        public double RegularisationCredit { get; set; }

        // Lead-sheet texts
        public string Commentaire { get; set; }
        public string Note { get; set; }
        public string Annotation { get; set; }
        public string PreparerPar { get; set; }
        public string RevisePar { get; set; }

        // FADQ (TEDF) reference: the one of the line model and the one in use
        public int FADQTEDFDict2004 { get; set; }
        public byte FADQTEDFDict2004Sec { get; set; }
        public int FADQTEDF2004 { get; set; }
        public byte FADQTEDF2004Sec { get; set; }

        /// <summary>
        /// Numbers of the columns whose amount was typed by hand.
        /// </summary>
        public List<byte> ColonneManuel
        {
            get { return _ColonneManuel; }
            set { _ColonneManuel = value; }
        }

        /// <summary>
        /// The FADQ reference in use, in the form "1234,x,5" (Stock.GetFADQ's form); empty when
        /// none.
        /// </summary>
        public string GetFADQ()
        {
            if (FADQTEDF2004 == 0 && FADQTEDF2004Sec == 0) return "";
            else return FADQTEDF2004 + ",x," + FADQTEDF2004Sec;
        }

        /// <summary>
        /// The FADQ reference of the line model, in the same form as GetFADQ.
        /// </summary>
        public string GetFADQDict()
        {
            if (FADQTEDFDict2004 == 0 && FADQTEDFDict2004Sec == 0) return "";
            else return FADQTEDFDict2004 + ",x," + FADQTEDFDict2004Sec;
        }

        public override string ToString()
        {
            return Libelle;
        }
    }
}
