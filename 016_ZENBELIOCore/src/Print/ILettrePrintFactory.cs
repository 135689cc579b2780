/*
 * Builds a Lettre print task from a Document, with an overload taking withSignature.
 */
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Documents;
using Commons.Print;

namespace ZENBELIO.Core.Print
{
  public interface ILettrePrintFactory
  {
    IPrintTask BuildDocument(Document docObj);
    IPrintTask BuildDocument(Document docObj, bool withSignature);
  }
}
