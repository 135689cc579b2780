/*
 * Declares an internal class with only an empty public constructor and no fields or printing code.
 */
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Core.ImportExport.Export.TEDF;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Print.Formulaires.TEDF
{
    class CompileMontantCodeElement
    {
        public CompileMontantCodeElement()
        {
        }
    }
}
