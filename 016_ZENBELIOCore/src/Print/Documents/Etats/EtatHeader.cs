/*
 * Builds and prints the header block of a financial statement page: the company name in bold, the
 * document title, a closing-date line and an optional non-audited mention, followed by a
 * horizontal rule and, on multi-page documents, a page number at the top right. The constructor
 * derives all the text and fonts once from the client company, its mandate and its periods.
 * GetHeight measures each text block against the print width on its first call and caches the
 * heights. Print then stacks the blocks from top to bottom using those cached heights, so
 * GetHeight must run before Print. When the header info is switched off, the element reports zero
 * height and prints only a page number in the form "n de total".
 */
using System;
using System.Drawing;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Core.Print.Documents.Etats
{
    public class EtatHeader : PrintableElementBase
    {
        

            /// <summary>
            /// Gap between the last text block and the rule; GetHeight reserves it twice, once
            /// above and once below the rule.
            /// </summary>
            private const int LineSpacing = 10;
        private const int LineWeight = 1;

        private readonly Font _entrepriseFont;
        private readonly Font _documentFontTitre;
        private readonly Font _documentFont;
        private readonly Font _detailsFont;
        private readonly string _raisonSociale;
        private readonly string _documentTitle;
        private readonly string _dateFin;
        private readonly string _autresInfos;

        /// <summary>
        /// Set by the first GetHeight call, after which the four heights below are reused for every
        /// later call, so they reflect the width of the first context measured.
        /// </summary>
        private bool _heightCalculated;
        private int _raisonSocialeHeight;
        private int _documentTitleHeight;
        private int _dateFinHeight;
        private int _autresInfosHeight;
        

        /// <summary>
        /// Chains to the four-argument constructor first, so every text and font field is built
        /// before the flag is assigned here.
        /// </summary>
        public EtatHeader(IEntrepriseClient entreprise, string documentTitle, bool withExerciceTermine,bool afficher_info_header,bool NoteComplementaire)
            : this( entreprise, documentTitle, withExerciceTermine, NoteComplementaire)
        {
            _afficher_info_header = afficher_info_header;
        }
        /// <summary>
        /// This initializer runs before the four-argument constructor body, so the check in that
        /// body always sees true.
        /// </summary>
        private bool _afficher_info_header = true;
        public EtatHeader(IEntrepriseClient entreprise, string documentTitle, bool withExerciceTermine, bool NoteComplementaire )
        {
            if (_afficher_info_header)
            {
                if (entreprise == null)
                {
                    throw new ArgumentNullException("entreprise");
                }
                if (documentTitle == null)
                {
                    throw new ArgumentNullException("documentTitle");
                }
                _documentFont = new Font(Style.Default.Font.FontFamily, 13);

                if (entreprise.RaisonSociale.Length < 68)
                {
                    _documentFontTitre = _documentFont;
                }else if(entreprise.RaisonSociale.Length < 75)
                {
                    _documentFontTitre = new Font(Style.Default.Font.FontFamily, 12);
                }
                else
                 _documentFontTitre =   _documentFontTitre = new Font(Style.Default.Font.FontFamily, 10);
                

                _entrepriseFont = new Font(_documentFontTitre, FontStyle.Bold);
                _detailsFont = Style.Default.Font;
                _raisonSociale = entreprise.RaisonSociale;
                _documentTitle = documentTitle;

                string dateFinexercice = ((entreprise.Mandat.TypeDalteRio == TypeDalteRio.Interimaires) ? "Période terminée " : "Exercice terminé ") + "le ";

                string dateFIn = "";

                // With a floating year, two closing dates are shown, current then previous. They
                // are joined by "et le" for a non-interim mandate with the label, otherwise by
                // "et" for a complementary note, otherwise by "et au". For example, with no label
                // and no note, the result is "<current end> et au <previous end>".
                if (entreprise.Periodes.AnneeFlottante)
                {
                    dateFinexercice = ((entreprise.Mandat.TypeDalteRio == TypeDalteRio.Interimaires) ? "Périodes terminées " : "Exercices terminés ") + "le ";
                    dateFIn += ToLongDateStringOrdinal(entreprise.Periodes.Courant.Fin);
                    if (!(entreprise.Mandat.TypeDalteRio == TypeDalteRio.Interimaires) & withExerciceTermine )
                    {
                        dateFIn = dateFIn + " et le " + ToLongDateStringOrdinal(entreprise.Periodes.Precedent.Fin);
                    }
                    else if(NoteComplementaire)
                    {
                        dateFIn = dateFIn + " et " + ToLongDateStringOrdinal(entreprise.Periodes.Precedent.Fin);
                    }
                    else
                    {
                        dateFIn = dateFIn + " et au " + ToLongDateStringOrdinal(entreprise.Periodes.Precedent.Fin);
                    }
                }
                else
                {
                    dateFIn += ToLongDateStringOrdinal(entreprise.Periodes.Courant.Fin);
                }

                _dateFin = string.Format("{0}{1}", withExerciceTermine ? dateFinexercice : string.Empty, dateFIn);


                // When the mention is off, _autresInfos stays null, while an unlisted report type
                // sets it to an empty string.
                if (entreprise.Mandat.MandatOptionsImpression.MentionNonAudite)
                {
                    switch (entreprise.Mandat.TypeRapport)
                    {
                        case TypeRapport.Compilation:
                            _autresInfos = "(non audité - voir rapport de mission de compilation)";
                            break;
                        case TypeRapport.Avis_Au_Lecteur:
                            // A current period ending on or after the cutoff gets the "non audité"
                            // wording, and an earlier one gets "non vérifié".
                            if (entreprise.Periodes.Courant.Fin >= new DateTime(2010, 12, 15))
                                _autresInfos = "(non audité - voir avis au lecteur)";
                            else
                                _autresInfos = "(non vérifié - voir avis au lecteur)";
                            break;
                        case TypeRapport.Mission_Examen:
                        case TypeRapport.Aucun:
                            if (entreprise.Periodes.Courant.Fin >= new DateTime(2010, 12, 15))
                                _autresInfos = "(non audité)";
                            else
                                _autresInfos = "(non vérifié)";
                            break;
                        default:
                            _autresInfos = string.Empty;
                            break;
                    }
                }

            }

            _heightCalculated = false;
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Measuring happens even when the header info is hidden, so the text fields must be
            // measurable in either mode.
            if (!_heightCalculated)
            {
                _raisonSocialeHeight = MeasureStringHeight(_raisonSociale, _entrepriseFont, context.Width, context.Printer);
                _documentTitleHeight = MeasureStringHeight(_documentTitle, _documentFont, context.Width, context.Printer);
                _dateFinHeight = MeasureStringHeight(_dateFin, _detailsFont, context.Width, context.Printer);
                _autresInfosHeight = MeasureStringHeight(_autresInfos, _detailsFont, context.Width, context.Printer);
                _heightCalculated = true;
            }
            if (_afficher_info_header)
            {
                // For example, heights of 20, 18, 15 and 15 sum to 68, and adding 2 * 10 + 1 gives
                // 89.
                return _raisonSocialeHeight + _documentTitleHeight + _dateFinHeight + _autresInfosHeight
                        + 2 * LineSpacing + LineWeight;
            }
            return 0;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            // Running y offset; each block starts where the previous block's cached height ends.
            int top = 0;
            if (_afficher_info_header)
            {
                // The company name and title are upper-cased only at draw time, so their heights
                // were measured on the original casing.
                printer.DrawString(_entrepriseFont, new Rectangle(0, top, context.Width, _raisonSocialeHeight), Brushes.Black, _raisonSociale.ToUpper());
                top += _raisonSocialeHeight;

                printer.DrawString(_documentFont, new Rectangle(0, top, context.Width, _documentTitleHeight), Brushes.Black, _documentTitle.ToUpper());
                top += _documentTitleHeight;

                printer.DrawString(_detailsFont, new Rectangle(0, top, context.Width, _dateFinHeight), Brushes.Black, _dateFin);
                top += _dateFinHeight;

                printer.DrawString(_detailsFont, new Rectangle(0, top, context.Width, _autresInfosHeight), Brushes.Black, _autresInfos);

                top += _autresInfosHeight;

                // The page number is shown only on documents with more than one page, as
                // CurrentPageNumber plus one. It is right-aligned across the full width starting
                // at y = 0, so it shares the top row with the company name. Its height is measured
                // at half width.
                if (context.TotalPages > 1)
                {
                    var pageText = (context.CurrentPageNumber + 1).ToString();
                    var width = context.Width / 2;
                    var height = MeasureStringHeight(pageText, _detailsFont, width, context.Printer);
                    printer.DrawString(_detailsFont, new Rectangle(0, 0, context.Width, height), Brushes.Black, pageText, StringAlignment.Far, StringAlignment.Center);
                }
                // The rule sits one LineSpacing below the last block; with the example heights,
                // top is 68 and the line is drawn at y = 78.
                int yCoord = top + LineSpacing;
                printer.DrawLine(new Pen(Color.Black, LineWeight), new Point(0, yCoord), new Point(context.Width, yCoord));
            }
            else
            {
                // In hidden mode, only the page counter is drawn, written as "n de total", for
                // example "2 de 5".
                if (context.TotalPages > 1)
                {
                    var pageText = (context.CurrentPageNumber + 1).ToString();
                    var width = context.Width / 2;
                    var height = MeasureStringHeight(pageText, _detailsFont, width, context.Printer);
                    printer.DrawString(_detailsFont, new Rectangle(0, 0, context.Width, height), Brushes.Black, pageText +" de "+ context.TotalPages.ToString(), StringAlignment.Far, StringAlignment.Center);
                }
            }
        }


        /// <summary>
        /// Returns null for any height or page size, so the header never yields split parts.
        /// </summary>
        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
