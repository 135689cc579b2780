/*
 * Defines the column layout shared by the worksheet row elements, along with the options that
 * decide which columns show. Columns is a static, ordered table: each entry has a fixed or dynamic
 * width, a selector that reads its text from a Cells record, an alignment and an optional
 * visibility rule evaluated against VisibilityOptions. Entries without a selector are spacers. The
 * element width is the full page, or 60 % of it in notes mode, and the dynamic-width Description
 * column takes whatever width the visible fixed columns leave.
 */
using System;
using System.Drawing;
using System.Linq;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier {
    public abstract class ElementBase : PrintableElementBase {
        private readonly VisibilityOptions _visibilityOptions;

        private readonly Font _baseFont;

        /// <summary>
        /// Column widths, in the print context's units. Every amount column uses MontantWidth, and
        /// every spacer uses SpacerWidth.
        /// </summary>
        protected const int NoLigneWidth = 43;
        protected const int CodeGLWidth = 55;
        protected const int NoIgrfWidth = 32;
        protected const int NoTedfWidth = 50;
        protected const int SpacerWidth = 3;
        protected const int MontantWidth = 75;
        protected const int RowTextSpacing = 2;
        private const StringAlignment MontantAlignment = StringAlignment.Far;
        private const float NotesWidth = 40 / 100f;

        /// <summary>
        /// Holds the text of one row, one property per column selector. Amounts come as
        /// ready-formatted strings, with a debit and credit pair for each section.
        /// </summary>
        protected class Cells {
            public string CodeGL { get; set; }
            public string NoLigne { get; set; }
            public string NoIgrf { get; set; }
            public string NoTedf { get; set; }
            public string Agri { get; set; }
            public string Description { get; set; }

            public string BilanDebit { get; set; }
            public string BilanCredit { get; set; }
            public string OperationDebit { get; set; }
            public string OperationCredit { get; set; }
            public string BalanceVerificationDebit { get; set; }
            public string BalanceVerificationCredit { get; set; }
            public string RegularisationDebit { get; set; }
            public string RegularisationCredit { get; set; }
            public string CourantDebit { get; set; }
            public string CourantCredit { get; set; }
            public string ComparatifDebit { get; set; }
            public string ComparatifCredit { get; set; }
        }

        /// <summary>
        /// Each flag is read only by the VisibleFormula of the columns that use it. In addition,
        /// PourNotes narrows the element in GetWidth and adds the trailing line in
        /// ContentElementBase.Print.
        /// </summary>
        public class VisibilityOptions {
            public TypeComptabilite TypeComptabilite { get; set; }
            public bool AfficheCodeGL { get; set; }
            public bool AfficheIGRF { get; set; }
            public bool AfficheTEDF { get; set; }
            public bool AfficheComparatif { get; set; }
            public bool PourNotes { get; set; }
        }

        /// <summary>
        /// Describes one column. A null width makes the column dynamic, and a null getValue makes
        /// it a spacer, which prints an empty string.
        /// </summary>
        protected class ColumnsInfos {
            private readonly int? width;
            private readonly Func<Cells, string> getValue;

            private ColumnsInfos(int? width, Func<Cells, string> getValue) {
                this.width = width;
                this.getValue = getValue;
                // Columns are left-aligned unless an initializer sets Alignment, as the amount
                // columns do with Far.
                Alignment = StringAlignment.Near;
            }

            public ColumnsInfos(int width, Func<Cells, string> getValue)
                : this((int?)width, getValue) {
            }

            public ColumnsInfos(Func<Cells, string> getValue)
                : this(null, getValue) {
            }

            public ColumnsInfos(int width)
                : this(width, null) {
            }

            public StringAlignment Alignment { get; set; }
            public Func<VisibilityOptions, bool> VisibleFormula { get; set; }
            public bool IsDynamicWidth { get { return !width.HasValue; } }
            /// <summary>
            /// A column with no VisibleFormula is always visible.
            /// </summary>
            public bool IsVisible(VisibilityOptions options) { return VisibleFormula == null || VisibleFormula(options); }
            public bool IsSpacer { get { return getValue == null; } }
            /// <summary>
            /// A dynamic column reports a Width of 0, so callers check IsDynamicWidth before using
            /// this value.
            /// </summary>
            public int Width { get { return width.GetValueOrDefault(); } }
            public string GetValue(Cells cells) { return getValue == null ? string.Empty : getValue(cells); }
        }

        /// <summary>
        /// The order of this array is the left-to-right print order. The two accounting regions are
        /// mutually exclusive through TypeComptabilite: Operation shows the Bilan and Operation
        /// pairs, and Balance_Verification shows the Balance de vérification pair. Regularisation
        /// and Soldes hide in notes mode, and Comparatif also needs AfficheComparatif.
        /// </summary>
        protected static readonly ColumnsInfos[] Columns = {
            // Code GL
            new ColumnsInfos(CodeGLWidth, c => c.CodeGL) { VisibleFormula = v => v.AfficheCodeGL },

            // Numero de ligne
            new ColumnsInfos(NoLigneWidth, c => c.NoLigne),

            // No. IGRF
            new ColumnsInfos(NoIgrfWidth, c => c.NoIgrf) { VisibleFormula = v => v.AfficheIGRF },

            // No. TEDF
            new ColumnsInfos(NoTedfWidth, c => c.NoTedf) { VisibleFormula = v => v.AfficheTEDF },

            // Compte
            new ColumnsInfos(c => c.Description),

            // Spacer
            new ColumnsInfos(SpacerWidth),

            #region Entreprise sans comptabilité

            // Bilan d'entrée
            new ColumnsInfos(MontantWidth, c => c.BilanDebit) {
                Alignment = MontantAlignment,
                VisibleFormula = v => v.TypeComptabilite == TypeComptabilite.Operation
            },

            new ColumnsInfos(MontantWidth, c => c.BilanCredit) {
                Alignment = MontantAlignment,
                VisibleFormula = v => v.TypeComptabilite == TypeComptabilite.Operation
            },

            new ColumnsInfos(SpacerWidth) { VisibleFormula = v => v.TypeComptabilite == TypeComptabilite.Operation },

            // Opérations
            new ColumnsInfos(MontantWidth, c => c.OperationDebit) { Alignment = StringAlignment.Far, VisibleFormula = v => v.TypeComptabilite == TypeComptabilite.Operation },
            new ColumnsInfos(MontantWidth, c => c.OperationCredit) { Alignment = StringAlignment.Far, VisibleFormula = v => v.TypeComptabilite == TypeComptabilite.Operation },
            new ColumnsInfos(SpacerWidth) { VisibleFormula = v => v.TypeComptabilite == TypeComptabilite.Operation },

            #endregion

            #region Entreprise avec comptabilité

            // Balance de vérification
            new ColumnsInfos(MontantWidth, c => c.BalanceVerificationDebit) { Alignment = StringAlignment.Far,  VisibleFormula = v => v.TypeComptabilite == TypeComptabilite.Balance_Verification },
            new ColumnsInfos(MontantWidth, c => c.BalanceVerificationCredit) { Alignment = StringAlignment.Far, VisibleFormula = v => v.TypeComptabilite == TypeComptabilite.Balance_Verification },
            new ColumnsInfos(SpacerWidth) { VisibleFormula = v => v.TypeComptabilite == TypeComptabilite.Balance_Verification },

            #endregion

            // Régularisations
            new ColumnsInfos(MontantWidth, c => c.RegularisationDebit) { Alignment = StringAlignment.Far, VisibleFormula = v => !v.PourNotes },
            new ColumnsInfos(MontantWidth, c => c.RegularisationCredit) { Alignment = StringAlignment.Far, VisibleFormula = v => !v.PourNotes },
            new ColumnsInfos(SpacerWidth),

            // Soldes
            new ColumnsInfos(MontantWidth, c => c.CourantDebit) { Alignment = StringAlignment.Far, VisibleFormula = v => !v.PourNotes },
            new ColumnsInfos(MontantWidth, c => c.CourantCredit) { Alignment = StringAlignment.Far, VisibleFormula = v => !v.PourNotes },

            // Comparatif
            new ColumnsInfos(SpacerWidth) { VisibleFormula = v => !v.PourNotes && v.AfficheComparatif },
            new ColumnsInfos(MontantWidth, c => c.ComparatifDebit) { Alignment = StringAlignment.Far, VisibleFormula = v => !v.PourNotes && v.AfficheComparatif },
            new ColumnsInfos(MontantWidth, c => c.ComparatifCredit) { Alignment = StringAlignment.Far, VisibleFormula = v => !v.PourNotes && v.AfficheComparatif }
        };

        /// <summary>
        /// The options are kept for the life of the element, so visibility and width stay fixed
        /// after construction.
        /// </summary>
        protected ElementBase(VisibilityOptions visibilityOptions) {
            if (visibilityOptions == null) throw new ArgumentNullException("visibilityOptions");

            _visibilityOptions = visibilityOptions;

            // Keeps the default style's font family at 8 points, and exposes it to subclasses
            // through BaseFont.
            _baseFont = new Font(Style.Default.Font.FontFamily, 8);
        }

        protected Font BaseFont {
            get { return _baseFont; }
        }

        /// <summary>
        /// The width is 60 % of the page in notes mode and the full page otherwise, truncated to an
        /// integer. For example, a page width of 1000 gives 600 or 1000.
        /// </summary>
        public override int GetWidth(IPrintContext context) {
            return (int)(context.Width * (_visibilityOptions.PourNotes ? 60 / 100f : 100 / 100f));
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight) { return null; }

        protected int GetDynamicColumnWidth(IPrintContext context) {
            // The visible fixed widths are subtracted from the element width, and the rest is
            // shared among the dynamic columns with integer division. For example, take Operation
            // accounting with no optional codes, no notes mode and no comparatif on a 1000-wide
            // page. The visible fixed columns are NoLigne 43, six spacers totalling 15 (wait: four
            // spacers totalling 12) and eight amount columns totalling 600, for 655 in all.
            // Description therefore gets 1000 − 655 = 345.
            return (GetWidth(context) - Columns.Where(c => !c.IsDynamicWidth).Sum(c => c.IsVisible(_visibilityOptions) ? c.Width : 0)) / Columns.Count(c => c.IsDynamicWidth);
        }
    }
}
