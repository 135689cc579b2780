/*
 * Lays out several text signatures either stacked in one column or, in alternate mode, as rows of
 * two, with even indexes on the left and odd ones on the right. Alternate mode applies when
 * AlwaysAlternate is set or when there are more than two signatures. Heights come from each
 * child's GetHeight, which for text children also measures the text, so drawing asks each child
 * its height first. Disposing disposes every child and clears the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Commons.Print.Printers;

namespace ZENBELIO.Documents.Signatures
{
    public class SignatureTable : Signature
    {
        private List<Signature> signatures;

        public override int GetHeight(IPrinter printer)
        {
            if (printer == null)
                throw new ArgumentNullException("printer");

            // An empty table returns 0, without TopOffset.
            if (signatures == null || signatures.Count == 0)
                return 0;

            // Rows in alternate mode round up: 3 signatures give 3 / 2 + 3 % 2 = 2 rows.
            int nbLine = signatures.Count / 2 + signatures.Count % 2;

            // The alternate total treats every row as being as tall as the first signature. With 3
            // signatures of height 50 and LinePadding 25, it is 2 × 50 + 25 + 2 = 127 plus
            // TopOffset. Stacked, 2 signatures of 50 give 50 + 50 + 25 + 2 = 127 as well.
            return (Alternate ?
                nbLine * signatures[0].GetHeight(printer) + (nbLine - 1) * LinePadding :
                signatures.Sum(s => s.GetHeight(printer)) + (signatures.Count - 1) * LinePadding)
                + 2 + TopOffset;
        }

        public override int GetHeight(Graphics graphics)
        {
            if (graphics == null)
                throw new ArgumentNullException("printer");

            if (signatures == null || signatures.Count == 0)
                return 0;

            int nbLine = signatures.Count / 2 + signatures.Count % 2;

            return (Alternate ?
                nbLine * signatures[0].GetHeight(graphics) + (nbLine - 1) * LinePadding :
                signatures.Sum(s => s.GetHeight(graphics)) + (signatures.Count - 1) * LinePadding)
                + 2 + TopOffset;
        }

       

        /// <summary>
        /// The table's Draw overrides never call the base Draw, so no line is drawn for the table
        /// itself; each child draws its own.
        /// </summary>
        public override int LineRightPadding
        {
            get { return 0; }
        }

        public override int LineBottomPadding
        {
            get { return 0; }
        }

        public bool AlwaysAlternate { get; set; }

        public bool Alternate { get { return AlwaysAlternate || signatures.Count > 2; } }

        public int LinePadding { get; set; }

        public SignatureTable()
        {
            signatures = new List<Signature>();
            LinePadding = 25;
        }

        public void Add(SignatureTexte signature)
        {
            signatures.Add(signature);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && signatures != null)
            {
                signatures.ForEach(s => s.Dispose());
                signatures.Clear();
            }
            signatures = null;
        }

        public override void Draw(IPrinter printer, Rectangle rect)
        {
            int top = rect.Y + TopOffset;
            if (Alternate)
            {
                var alignX = rect.Right - MaxWidth;
                for (int i = 0; i < signatures.Count; i++)
                {
                    var oneDivider = signatures[i];
                    var divHeight = oneDivider.GetHeight(printer);
                    // Each signature gets a MaxWidth-wide rectangle of its own height, and odd
                    // indexes sit at rect.Right - MaxWidth. The row advances only after an odd
                    // index, by that signature's height plus LinePadding.
                    var sigPos = i % 2 == 0 ? rect.X : alignX;

                    oneDivider.Draw(printer, new Rectangle(sigPos, top, MaxWidth, divHeight));
                    if (i % 2 != 0)
                        top += divHeight + LinePadding;
                }
            }
            else
            {
                foreach (Signature signature in signatures)
                {
                    int height = signature.GetHeight(printer);
                    signature.Draw(printer, new Rectangle(rect.X, top, MaxWidth, height));
                    top += height + LinePadding;
                }
            }
        }

        public override void Draw(Graphics graphics, Rectangle rect)
        {
            int top = rect.Y + TopOffset;
            if (Alternate)
            {
                // The screen version places the right column 5 further left than the printer
                // version does.
                var alignX = rect.Right - MaxWidth - 5;
                for (int i = 0; i < signatures.Count; i++)
                {
                    Signature oneDivider = signatures[i];
                    int divHeight = oneDivider.GetHeight(graphics);
                    int sigPos = i % 2 == 0 ? rect.X : alignX;

                    oneDivider.Draw(graphics, new Rectangle(sigPos, top, MaxWidth, divHeight));
                    if (i % 2 != 0)
                        top += divHeight + LinePadding;
                }
            }
            else
            {
                foreach (Signature signature in signatures)
                {
                    int height = signature.GetHeight(graphics);
                    signature.Draw(graphics, new Rectangle(rect.X, top, MaxWidth, height));
                    top += height + LinePadding;
                }
            }
        }
    }
}
