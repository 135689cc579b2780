/*
 * Turns one sub-line into a content row with a white background and the base font. Its codes,
 * numbers, Agri value and libellé go into Cells as given, and every debit and credit amount across
 * the six groups passes through MontantToString.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using System;
using System.Drawing;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier
{
    internal class SousLigneElement : ContentElementBase
    {
        private readonly ISousLigne _sousLigne;

        public SousLigneElement(ISousLigne sousLigne, VisibilityOptions visibilityOptions) : base(visibilityOptions)
        {
            // Null is refused up front because GetCells reads every member of the sub-line.
            if (sousLigne == null)
            {
                throw new ArgumentNullException("sousLigne");
            }

            _sousLigne = sousLigne;
        }

        protected override Color BackgroundColor
        {
            get { return Color.White; }
        }

        protected override Font TextFont
        {
            get { return BaseFont; }
        }

        protected override Cells GetCells()
        {
            return new Cells
            {
                CodeGL = _sousLigne.CodeGL,
                NoLigne = _sousLigne.NoLigne,
                NoIgrf = _sousLigne.NoIGRF,
                NoTedf = _sousLigne.NoTEDF,
                Agri = _sousLigne.Agri,
                Description = _sousLigne.Libelle,
                BilanDebit = MontantToString(_sousLigne.BilanDebit),
                BilanCredit = MontantToString(_sousLigne.BilanCredit),
                OperationDebit = MontantToString(_sousLigne.OperationDebit),
                OperationCredit = MontantToString(_sousLigne.OperationCredit),
                BalanceVerificationDebit = MontantToString(_sousLigne.BalanceVerificationDebit),
                BalanceVerificationCredit = MontantToString(_sousLigne.BalanceVerificationCredit),
                RegularisationDebit = MontantToString(_sousLigne.RegulDebit),
                RegularisationCredit = MontantToString(_sousLigne.RegulCredit),
                CourantDebit = MontantToString(_sousLigne.CourantDebit),
                CourantCredit = MontantToString(_sousLigne.CourantCredit),
                ComparatifDebit = MontantToString(_sousLigne.ComparatifDebit),
                ComparatifCredit = MontantToString(_sousLigne.ComparatifCredit)
            };
        }

        /// <summary>
        /// A zero amount becomes an empty string, so its cell prints blank. The test goes through
        /// object.Equals, so Montant's own Equals decides what counts as zero.
        /// </summary>
        private static string MontantToString(Montant montant)
        {
            if (!object.Equals(montant, Montant.Zero))
            {
                return montant.ToString();
            }
            return string.Empty;
        }
    }
}
