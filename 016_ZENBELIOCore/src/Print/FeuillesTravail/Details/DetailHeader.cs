/*
 * Prints the block at the top of a worksheet page. It draws three lines: a bold line with the
 * company's RaisonSociale and IDDossier, a description line, and the end date of the current
 * period. An optional logo goes to the right, and a horizontal rule goes underneath. Print stacks
 * the lines from y = 0, each as tall as the measured height of its own text, and then fits the
 * logo into the strip beside the company line. GetHeight reports the space to reserve, while Print
 * does the actual layout.
 */
using System;
using System.Drawing;
using Commons.Print.Printers;
using ZENBELIO.Core.Providers;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details
{
    public class DetailHeader : PrintableElementBase
    {
        const string HeaderEnterprise = "{0} ({1})";
        const string HeaderDescription = "Feuille de travail - {0}";
        const string HeaderDate = "Exercice terminé le {0}";
        /// <summary>
        /// Gap added after the date line. The logo area extends through it, and the rule is drawn
        /// just below it.
        /// </summary>
        const int Linedistance = 10;
        /// <summary>
        /// Counted only in GetHeight, as space below the rule; Print draws nothing there.
        /// </summary>
        const int Bottompadding = 20;

        private readonly Font entrepriseFont;
        private readonly Font descriptionFont;
        private readonly Data.Entreprises.Clients.IEntrepriseClient entreprise;

        public string Description { get; set; }

        public bool FeuilleDeTravail { get; set; }

        public Image CabinetLogo { get; set; }
        
        public DetailHeader(Data.Entreprises.Clients.IEntrepriseClient entreprise)
        {
            if (entreprise == null)
                throw new ArgumentNullException("entreprise");
            
            this.entreprise = entreprise;
            // With these defaults, the description line reads "Feuille de travail - " followed by
            // nothing until the caller sets Description.
            FeuilleDeTravail = true;
            Description = string.Empty;
            // Both fonts use the default style's family: 16-point bold for the company line, and
            // 12-point for the description and date lines.
            entrepriseFont = new Font(ZENBELIO.Documents.Etats.Styles.Style.Default.Font.FontFamily, 16, FontStyle.Bold);
            descriptionFont = new Font(ZENBELIO.Documents.Etats.Styles.Style.Default.Font.FontFamily, 12);
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Sums the heights measured for the three format templates plus Linedistance and
            // Bottompadding. The templates are measured, not the filled-in strings that Print
            // draws.
            return MeasureStringHeight(HeaderEnterprise, entrepriseFont, context.Printer) + MeasureStringHeight(HeaderDescription, descriptionFont, context.Printer) + MeasureStringHeight(HeaderDate, descriptionFont, context.Printer) + Linedistance + Bottompadding;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            int y = 0;
            //Entreprise
            string entrepriseStr = string.Format(HeaderEnterprise, entreprise.RaisonSociale, entreprise.IDDossier);
            // Each line spans the full context width and is as tall as the measured height of that
            // exact string. y then advances by that height so the next line starts directly below.
            Rectangle bounds = new Rectangle(0, y, context.Width, MeasureStringHeight(entrepriseStr, entrepriseFont, context.Printer));
            printer.DrawString(entrepriseFont, bounds, Brushes.Black, entrepriseStr, StringAlignment.Near, StringAlignment.Near);
            y += bounds.Height;

            //Description
            string categorieStr = string.Format(FeuilleDeTravail ? HeaderDescription : "{0}", Description);
            // When FeuilleDeTravail is false, the "{0}" format prints Description unchanged.
            bounds = new Rectangle(0, y, context.Width, MeasureStringHeight(categorieStr, descriptionFont, context.Printer));
            printer.DrawString(descriptionFont, bounds, Brushes.Black, categorieStr, StringAlignment.Near, StringAlignment.Near);
            y += bounds.Height;

            //Date Fin exercice
            string dateFinExerciceStr = string.Format(HeaderDate, ToLongDateStringOrdinal(entreprise.Periodes.Courant.Fin));
            // The date comes from the end of the company's current period in Periodes.
            bounds = new Rectangle(0, y, context.Width, MeasureStringHeight(dateFinExerciceStr, descriptionFont, context.Printer));
            printer.DrawString(descriptionFont, bounds, Brushes.Black, dateFinExerciceStr, StringAlignment.Near, StringAlignment.Near);
            y += bounds.Height;

            // After this step, y is the height of the three lines plus the gap. It becomes both
            // the logo area's height and the rule's position.
            y += Linedistance; //Line distance

            if (CabinetLogo != null)
            {
                // The logo area starts 5 units right of the measured width of the company string
                // and runs to the right edge, from the top down to y.
                int x = (int)(printer.Graphics.MeasureString(entrepriseStr, entrepriseFont).Width + 5);
                bounds = new Rectangle(x, 0, context.Width - x, y);

                // A ratio above 1 means the logo is larger than the area in that dimension.
                // Example: a 200×60 area and a 300×120 logo give ratioH 2 and ratioW 1.5.
                double ratioH = ((double)CabinetLogo.Height / bounds.Height);
                double ratioW = ((double)CabinetLogo.Width / bounds.Width);
                // The logo fits both ways, so it is drawn at its natural size in the top-right
                // corner of the area.
                if (ratioH <= 1 && ratioW <= 1)
                {
                    //alignement du logo sur bord droite
                    bounds = new Rectangle(bounds.X + (bounds.Width - CabinetLogo.Width), 0,
                                            CabinetLogo.Width, CabinetLogo.Height);
                    printer.DrawImage(CabinetLogo, bounds);
                }
                else if (ratioH > 1 || ratioW > 1)
                {
                    //on rétrécit le logo pour le faire tenir dans le cartouche + on l'aligne sur le bord droite
                    Rectangle source = new Rectangle(0, 0, CabinetLogo.Width, CabinetLogo.Height);
                    // Height is the tighter constraint, so the logo is scaled by ratioH to fill
                    // the area's height and is pushed against the right edge. With the 200×60 area
                    // and 300×120 logo, the width becomes 150 and x becomes the area's X + 50.
                    if (ratioH >= ratioW)
                    {
                        double x1 = bounds.X + (bounds.Width - CabinetLogo.Width / ratioH);
                        double y1 = 0;
                        bounds = new Rectangle(
                            (int)x1, (int)y1,
                            (int)(CabinetLogo.Width / ratioH), bounds.Height
                        );
                        printer.DrawImage(CabinetLogo, source, bounds);
                    }
                    else
                    {
                        // Width is the tighter constraint, so the logo is scaled by ratioW and
                        // spans the whole area width from its left edge at Y 0. Example: a 200×60
                        // area and a 400×90 logo give ratioW 2 and a drawn height of 45.
                        bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, (int)(CabinetLogo.Height / ratioW));
                        printer.DrawImage(CabinetLogo, source, bounds);
                    }
                }
            }

            // The rule is drawn at y, below the gap and any logo, across the full context width.
            Draw1PxLine(printer, 0, y, context.Width, Pens.Black);
        }

        private static void Draw1PxLine(IPrinter printer, int x, int y, int width, Pen pen)
        {
            // Draws from x to x + width at a single y. Pens.Black has a width of one unit.
            printer.DrawLine(pen, new Point(x, y), new Point(x + width, y));
        }

        /// <summary>
        /// Returns null on every call; the header yields no split parts.
        /// </summary>
        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
