/*
 * Three Chiffrier print tasks: normal, normal with notes, and complete.
 */
using Commons.Print;

namespace ZENBELIO.Core.Print
{
  public interface IChiffrierPrintFactory
  {
    IPrintTask BuildDocumentNormal();
    IPrintTask BuildDocumentNormalWithNotes();
    IPrintTask BuildDocumentComplet();
  }
}
