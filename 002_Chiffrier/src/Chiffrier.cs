/*
 * Plain serializable data containers. Stocks and Dettes each wrap a list created in their
 * constructor, and Dettes also carries six standalone amounts. Each Stock holds a label, line
 * numbers, a type, and current (C) and previous (P) values and quantities. These are split into
 * three parts: Adm, NAdm Pied and NAdm Revente. The computed totals add those parts, and the
 * variations subtract previous from current. Setters store values as given, with no cross-field
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace Chiffrier {
    /// <summary>
    /// A parameterless constructor fills Items with an empty list, but the setter can later replace
    /// it with null.
    /// </summary>
    [Serializable()]
    public class Stocks {
        private List<Stock> _Items;
        public List<Stock> Items {
            set { _Items = value; }
            get { return _Items; }
        }

        /// <summary>
        /// Creating the list here lets callers add items right after construction, including on an
        /// instance built by XmlSerializer through this public parameterless constructor.
        /// </summary>
        public Stocks() { _Items = new List<Stock>(); }
    }

    /// <summary>
    /// One line item. Its amounts are split into an admissible part and two non-admissible parts
    /// (Pied and Revente), each with current and previous value and quantity.
    /// </summary>
    [Serializable()]
    public class Stock : IComparable {
        private string _Libelle;
        private string _LibelleOriginal;
        private int _NoLigne;
        private int _NoLigneAffiche;
        private int _Type;
        private double _NonAdmQuantiteCourante;
        private double _NonAdmValeurCourante;
        private double _NonAdmValeurPrecedente;
        private double _NonAdmQuantitePrecedente;
        private double _ValeurCourante;
        private double _QuantiteCourante;
        private double _ValeurPrecedente;
        private double _QuantitePrecedente;
        private double _NAdmC_Qt_Revente;
        private double _NAdmC_Val_Revente;
        private double _NAdmP_Qt_Revente;
        private double _NAdmP_Val_Revente;

        // FADQ
        private int _FADQTEDFDict2004;
        /// <summary>
        /// SetFADQ fills this from a single captured digit, so values set that way lie between 0
        /// and 9.
        /// </summary>
        private byte _FADQTEDFDict2004Sec;

        #region Implementation IComparable
        /// <summary>
        /// Tri primaire sur le Libéllé.
        /// </summary>
        /// <param name="obj">Stock.</param>
        public int CompareTo(object obj) {
            // Any argument that is not a Stock, null included, throws ArgumentException rather
            // than returning an order.
            if (obj is Stock) {
                // This only replaces a null label on this instance, and it writes that change into
                // the object being compared.
                if (_Libelle == null) { _Libelle = ""; }
                Stock VMavage = (Stock)obj;
                // A line labelled "..." always sorts first. The other object's label is checked
                // before this one's; when both are "..." the result is 0.
                if (VMavage.Libelle == "...") { return Libelle == "..." ? 0 : -1; }
                else if (Libelle == "...") { return 1; }
                else {
                    // This uses culture-sensitive string comparison. If the other label is null,
                    // the result is positive, so this Stock sorts after it.
                    return _Libelle.CompareTo(VMavage._Libelle);
                }
            }
            else
                throw new ArgumentException("L'objet n'est pas un Stock");
        }//CompareTo
        #endregion

        public int NoLigneAffiche {
            set {
                _NoLigneAffiche = value;
            }
            get { return _NoLigneAffiche; }
        }

        public int FADQTEDFDict2004 {
            set {
                _FADQTEDFDict2004 = value;
            }
            get { return _FADQTEDFDict2004; }
        }

        public byte FADQTEDFDict2004Sec {
            set {
                _FADQTEDFDict2004Sec = value;
            }
            get { return _FADQTEDFDict2004Sec; }
        }

        public string Libelle {
            set {
                _Libelle = value;
            }
            get { return _Libelle; }
        }

        public string LibelleOriginal {
            set {
                _LibelleOriginal = value;
            }
            get { return _LibelleOriginal; }
        }

        public int NoLigne {
            set {
                _NoLigne = value;
            }
            get { return _NoLigne; }
        }

        public int Type {
            set {
                _Type = value;
            }
            get { return _Type; }
        }

        /// <summary>
        /// The AdmC_/AdmP_ properties read and write the _ValeurCourante/_QuantiteCourante and
        /// _ValeurPrecedente/_QuantitePrecedente fields.
        /// </summary>
        public double AdmC_Val {
            set {
                _ValeurCourante = value;
            }
            get { return _ValeurCourante; }
        }

        public double AdmC_Qt {
            set {
                _QuantiteCourante = value;
            }
            get { return _QuantiteCourante; }
        }

        /// <summary>
        /// The Pied properties are stored in the _NonAdm* fields.
        /// </summary>
        public double NAdmC_Qt_Pied {
            set {
                _NonAdmQuantiteCourante = value;
            }
            get { return _NonAdmQuantiteCourante; }
        }

        public double NAdmC_Val_Pied {
            set {
                _NonAdmValeurCourante = value;
            }
            get { return _NonAdmValeurCourante; }
        }

        public double NAdmC_Qt_Revente {
            get {
                return _NAdmC_Qt_Revente;
            }
            set {
                _NAdmC_Qt_Revente = value;
            }
        }

        public double NAdmC_Val_Revente {
            get {
                return _NAdmC_Val_Revente;
            }
            set {
                _NAdmC_Val_Revente = value;
            }
        }

        public double AdmP_Val {
            set {
                _ValeurPrecedente = value;
            }
            get { return _ValeurPrecedente; }
        }

        public double AdmP_Qt {
            set {
                _QuantitePrecedente = value;
            }
            get { return _QuantitePrecedente; }
        }

        public double NAdmP_Qt_Pied {
            set {
                _NonAdmQuantitePrecedente = value;
            }
            get { return _NonAdmQuantitePrecedente; }
        }

        public double NAdmP_Val_Pied {
            set {
                _NonAdmValeurPrecedente = value;
            }
            get { return _NonAdmValeurPrecedente; }
        }

        public double NAdmP_Qt_Revente {
            get {
                return _NAdmP_Qt_Revente;
            }
            set {
                _NAdmP_Qt_Revente = value;
            }
        }

        public double NAdmP_Val_Revente {
            get {
                return _NAdmP_Val_Revente;
            }
            set {
                _NAdmP_Val_Revente = value;
            }
        }

        /// <summary>
        /// Adds all three current quantity parts. For example, Adm 10 + Pied 5 + Revente 2 gives
        /// 17.
        /// </summary>
        public double TotalQuantiteCourante{
            get{
                return _QuantiteCourante + _NonAdmQuantiteCourante + _NAdmC_Qt_Revente;
            }
        }

        public double TotalQuantitePrecedente {
            get {
                return _QuantitePrecedente + _NonAdmQuantitePrecedente + _NAdmP_Qt_Revente;
            }
        }

        public double TotalValeurCourante{
            get{
                return _ValeurCourante+_NonAdmValeurCourante + _NAdmC_Val_Revente;
            }
        }

        public double TotalValeurPrecedente{
            get{
                return _ValeurPrecedente + _NonAdmValeurPrecedente + _NAdmP_Val_Revente;
            }
        }

        /// <summary>
        /// Only the two non-admissible parts are included. The admissible value is left out.
        /// </summary>
        public double TotalNAdmCourant {
            get {
                return _NonAdmValeurCourante + _NAdmC_Val_Revente;
            }
        }

        public double TotalNAdmPrecedent {
            get {
                return _NonAdmValeurPrecedente + _NAdmP_Val_Revente;
            }
        }

        /// <summary>
        /// Compares totals across all three parts. For example, a current total of 120 and a
        /// previous total of 100 give 20, and a drop gives a negative result.
        /// </summary>
        public double VariationTotale {
            get {
                return TotalValeurCourante - TotalValeurPrecedente;
            }
        }

        /// <summary>
        /// Considers only the admissible part. Pied and Revente amounts never affect this result.
        /// </summary>
        public double VariationAdmissible {
            get {
                return _ValeurCourante - _ValeurPrecedente;
            }
        }


        public Stock() { }

        public string GetFADQ() {
            // When both parts are zero, an empty string is returned. Otherwise a value of 1234 and
            // 5 gives "1234,x,5". The first number is not padded, so a value under four digits
            // gives a string that SetFADQ does not accept.
            if (FADQTEDFDict2004 == 0 && FADQTEDFDict2004Sec==0) return "";
            else return FADQTEDFDict2004 + ",x," + FADQTEDFDict2004Sec;
        }

        public bool SetFADQ(string fadq) {
            // The pattern needs exactly four leading digits, at least one character after them,
            // and a final digit. For "1234,x,5", this captures 1234 and 5. "12345" fails because
            // nothing is left between the two groups. "123456" matches with 1234 and 6.
            Match VMatch = Regex.Match(fadq, @"^(\d{4}).+(\d)$");
            if (VMatch.Success) {
                FADQTEDFDict2004 = Convert.ToInt32(VMatch.Groups[1].Value);
                FADQTEDFDict2004Sec = Convert.ToByte(VMatch.Groups[2].Value);
                return true;
            }
            else {
                // On a failed match, both FADQ fields keep their previous values.
                return false;
            }
        }

        /// <summary>
        /// This returns the label as stored, so it can be null when no label has been set.
        /// </summary>
        public override string ToString(){
            return _Libelle;
        }
    }

    /// <summary>
    /// A container for a list of debts, plus six extra amounts kept beside it.
    /// </summary>
    [Serializable()]
    public class Dettes {
        private List<Dette> _Items;
        /// <summary>
        /// These six amounts are stored independently. Nothing in this class derives them from
        /// Items or checks them against it.
        /// </summary>
        private double _SansMouv1;
        private double _SansMouv2;
        private double _SansMouv3;
        private double _SansMouv4;
        private double _SansMouv5;
        private double _SansMouv6;

        public double SansMouv1 {
            get { return _SansMouv1; }
            set { _SansMouv1 = value; }
        }

        public double SansMouv2 {
            get { return _SansMouv2; }
            set { _SansMouv2 = value; }
        }

        public double SansMouv3 {
            get { return _SansMouv3; }
            set { _SansMouv3 = value; }
        }

        public double SansMouv4 {
            get { return _SansMouv4; }
            set { _SansMouv4 = value; }
        }

        public double SansMouv5 {
            get { return _SansMouv5; }
            set { _SansMouv5 = value; }
        }

        public double SansMouv6 {
            get { return _SansMouv6; }
            set { _SansMouv6 = value; }
        }
        public List<Dette> Items {
            set { _Items = value; }
            get { return _Items; }
        }
        /// <summary>
        /// As in Stocks, Items starts as an empty list, so a new instance can be filled without a
        /// null check.
        /// </summary>
        public Dettes() { _Items = new List<Dette>(); }
    }
}
