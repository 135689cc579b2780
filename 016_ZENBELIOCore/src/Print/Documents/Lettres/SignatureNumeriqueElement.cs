/*
 * Prints a generated digital signature as a layout element that spans the full available width.
 * Its height comes from the signature itself, measured against the printer, or against
 * DummyGraphics when the context has no printer yet.
 */
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Documents.Signatures;
using System.Drawing;

namespace ZENBELIO.Core.Print.Documents.Lettres
{
    class SignatureNumeriqueElement: PrintableElementBase
    {
        private readonly Signature generatedSignature;

        public SignatureNumeriqueElement(Signature signature)
        {
            this.generatedSignature = signature;
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Lets the layout be measured before any printer is attached.
            if (context.Printer == null)
            {
                return generatedSignature.GetHeight(DummyGraphics);
            }
            return generatedSignature.GetHeight(context.Printer);
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            // The height is measured again against the printer passed to Print, not the context's
            // printer.
            generatedSignature.Draw(printer, new Rectangle(0, 0, context.Width, generatedSignature.GetHeight(printer)));
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
