/*
 * Both calls take a Commons.Print Document and return nothing, unlike the task-building factories.
 */
using Commons.Print.Documents;
using Document = Commons.Print.Documents.Document;
using ZENBELIO.Data.Entreprises; 

namespace ZENBELIO.Core.Print
{
  public interface IGeneralPrintFactory
  {
    void PageTitre(Document document);
    void TableDesMatieres(Document document);
  }
}
