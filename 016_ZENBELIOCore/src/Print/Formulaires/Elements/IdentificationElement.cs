/*
 * Prints the client identification block of a form as rows of bordered cells, each holding a small
 * caption at its top left and a bold value along its bottom. Row one holds the name and,
 * optionally, a file-number cell taking the right 40 percent. Row two holds the first address
 * line, optionally with a mobile-phone cell. Row three holds city and region, postal code and
 * phone. Row four, present only when the responsible option is set, holds the responsible
 * accountant and the advisor name. Rows are a fixed 35 units high, so GetHeight and Print agree
 * without measuring any text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Data;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Print.Formulaires.Elements
{
    internal class IdentificationElement : PrintableElementBase
    {
        /// <summary>
        /// Row height; GetHeight returns 105 for three rows, or 140 when the responsible row is
        /// included.
        /// </summary>
        private const int LineHeight = 35;
        private const int Padding = 2;
        private readonly bool _withResponsable;
        private readonly bool withNoDossier;
        private readonly bool withMobilePhone;
        private readonly IEntrepriseClient _entrepriseClient;
        private readonly Font _textFont;
        private readonly Font _smallFont;
        private readonly ElementBorders _borders;
        private readonly string _identificationTitle;
        private readonly string _identification;
        private readonly string _conseiller;

        /// <summary>
        /// The client is required; the title and identification text default to empty, while the
        /// advisor name is stored as given.
        /// </summary>
        public IdentificationElement(bool withResponsable, bool withNoDossier, bool withMobilePhone, IEntrepriseClient entrepriseClient, string identificationTitle, string identification,string _conseiller)
        {
            if (entrepriseClient == null)
            {
                throw new ArgumentNullException("entrepriseClient");
            }

            _withResponsable = withResponsable;
            this.withNoDossier = withNoDossier;
            this.withMobilePhone = withMobilePhone;
            _identification = identification ?? string.Empty;
            _identificationTitle = identificationTitle ?? string.Empty;
            _entrepriseClient = entrepriseClient;
            this._conseiller = _conseiller;
            _textFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
            _smallFont = new Font(FontFamily.GenericSansSerif, 8f);
            _borders = new ElementBorders(new BorderSide(BorderStyle.Single, Color.Black, BorderWeight.Normal));
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            return LineHeight * (_withResponsable ? 4 : 3);
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            // Cell positions are fractions of this width truncated to whole units; with a width of
            // 500 the cuts fall at 300 and 400.
            int totalWidth = GetWidth(context);

            int height = 0;

            // Ligne 1
            var _LeftRectangle = new Rectangle(0, height, (int)(totalWidth * (withNoDossier ? 0.6f : 1.0f)), LineHeight);
            // Each cell follows the same steps. The border is drawn on the full rectangle, then
            // the text area is inset 2 units on the left and right and the caption is aligned to
            // the top. The rectangle is then raised by 2, so the bold value, aligned to the
            // bottom, sits 2 units above the bottom border.
            printer.PrintBorder(_borders, _LeftRectangle);
            _LeftRectangle.X += Padding; _LeftRectangle.Width -= 2 * Padding;
            printer.DrawString(_smallFont, _LeftRectangle, Brushes.Black, "Nom ou raison sociale", StringAlignment.Near, StringAlignment.Near);
            _LeftRectangle.Y -= Padding;
            printer.DrawString(_textFont, _LeftRectangle, Brushes.Black, _entrepriseClient.RaisonSociale, StringAlignment.Near, StringAlignment.Far);

            if (withNoDossier)
            {
                // The file-number cell starts where the shortened name cell ends, at 60 percent,
                // and covers the remaining 40 percent.
                var _RightRectangle = new Rectangle((int)(totalWidth * 0.6f), height, (int)(totalWidth * 0.4f), LineHeight);
                printer.PrintBorder(_borders, _RightRectangle);
                _RightRectangle.X += Padding; _RightRectangle.Width -= 2 * Padding;
                printer.DrawString(_smallFont, _RightRectangle, Brushes.Black, _identificationTitle, StringAlignment.Near, StringAlignment.Near);
                _RightRectangle.Y -= Padding;
                printer.DrawString(_textFont, _RightRectangle, Brushes.Black, _identification, StringAlignment.Near, StringAlignment.Far);
            }

            // Ligne 2
            height += LineHeight;
            // The address cell always spans the full width.
            var _OtherLeftRectangle = new Rectangle(0, height, totalWidth, LineHeight);
            printer.PrintBorder(_borders, _OtherLeftRectangle);
            _OtherLeftRectangle.X += Padding; _OtherLeftRectangle.Width -= 2 * Padding;
            printer.DrawString(_smallFont, _OtherLeftRectangle, Brushes.Black, "Adresse", StringAlignment.Near, StringAlignment.Near);
            _OtherLeftRectangle.Y -= Padding;
            printer.DrawString(_textFont, _OtherLeftRectangle, Brushes.Black, _entrepriseClient.InformationContact.Adresse.AdresseLigne1, StringAlignment.Near, StringAlignment.Far);

            if (withMobilePhone)
            {
                // The mobile-phone cell is drawn over the right fifth of the full-width address
                // cell, and its value is printed as an empty string.
                var _OtherRightRectangle = new Rectangle((int)(totalWidth * 0.8f), height, (int)(totalWidth * 0.2f), LineHeight);
                printer.PrintBorder(_borders, _OtherRightRectangle);
                _OtherRightRectangle.X += Padding; _OtherRightRectangle.Width -= 2 * Padding;
                printer.DrawString(_smallFont, _OtherRightRectangle, Brushes.Black, "Cellulaire", StringAlignment.Near, StringAlignment.Near);
                _OtherRightRectangle.Y -= Padding;
                printer.DrawString(_textFont, _OtherRightRectangle, Brushes.Black, String.Empty, StringAlignment.Near, StringAlignment.Far);
            }

            // Ligne 3
            height += LineHeight;
            // The city cell has no caption: the city sits bottom left and the region bottom right
            // within the same inset rectangle, both raised by 2 together.
            var _City = new Rectangle(0, height, (int)(totalWidth * 0.6f), LineHeight);
            printer.PrintBorder(_borders, _City);
            _City.X += Padding; _City.Width -= 2 * Padding;
            _City.Y -= Padding;
            printer.DrawString(_textFont, _City, Brushes.Black, _entrepriseClient.InformationContact.Adresse.Ville, StringAlignment.Near, StringAlignment.Far);
            printer.DrawString(_textFont, _City, Brushes.Black, _entrepriseClient.InformationContact.Adresse.Region, StringAlignment.Far, StringAlignment.Far);

            // Postal code and phone split the remaining 40 percent into two 20 percent cells,
            // starting at 60 and 80 percent.
            var _PostalCode = new Rectangle((int)(totalWidth * 0.6f), height, (int)(totalWidth * 0.2f), LineHeight);
            printer.PrintBorder(_borders, _PostalCode);
            _PostalCode.X += Padding; _PostalCode.Width -= 2 * Padding;
            printer.DrawString(_smallFont, _PostalCode, Brushes.Black, "Code postal", StringAlignment.Near, StringAlignment.Near);
            _PostalCode.Y -= Padding;
            printer.DrawString(_textFont, _PostalCode, Brushes.Black, _entrepriseClient.InformationContact.Adresse.CodePostal, StringAlignment.Near, StringAlignment.Far);

            var _Phone = new Rectangle((int)(totalWidth * 0.8f), height, (int)(totalWidth * 0.2f), LineHeight);
            printer.PrintBorder(_borders, _Phone);
            _Phone.X += Padding; _Phone.Width -= 2 * Padding;
            printer.DrawString(_smallFont, _Phone, Brushes.Black, "Téléphone", StringAlignment.Near, StringAlignment.Near);
            _Phone.Y -= Padding;
            // The telephone value goes through an explicit conversion to string before printing.
            printer.DrawString(_textFont, _Phone, Brushes.Black, (string)_entrepriseClient.InformationContact.Telephone, StringAlignment.Near, StringAlignment.Far);

            if (_withResponsable)
            {
                // Ligne 4
                height += LineHeight;
                // The fourth row is split into two halves; a missing responsible accountant prints
                // an empty value.
                var _ComptableClientResponsable = new Rectangle(0, height, (int)(totalWidth * 0.5f), LineHeight);
                printer.PrintBorder(_borders, _ComptableClientResponsable);
                _ComptableClientResponsable.X += Padding; _ComptableClientResponsable.Width -= 2 * Padding;
                printer.DrawString(_smallFont, _ComptableClientResponsable, Brushes.Black, "Responsable du dossier", StringAlignment.Near, StringAlignment.Near);
                _ComptableClientResponsable.Y -= Padding;
                printer.DrawString(_textFont, _ComptableClientResponsable, Brushes.Black, _entrepriseClient.ComptableResponsable != null ? _entrepriseClient.ComptableResponsable.NomPrenom : String.Empty, StringAlignment.Near, StringAlignment.Far);

                var _ConseillerClientResponsable = new Rectangle((int)(totalWidth * 0.5f), height, (int)(totalWidth * 0.5f), LineHeight);
                printer.PrintBorder(_borders, _ConseillerClientResponsable);
                _ConseillerClientResponsable.X += Padding; _ConseillerClientResponsable.Width -= 2 * Padding;
                printer.DrawString(_smallFont, _ConseillerClientResponsable, Brushes.Black, "Nom du conseiller", StringAlignment.Near, StringAlignment.Near);
                _ConseillerClientResponsable.Y -= Padding;
                printer.DrawString(_textFont, _ConseillerClientResponsable, Brushes.Black, _conseiller, StringAlignment.Near, StringAlignment.Far);
            }
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
