/*
 * Builds one IPrintTask for the chosen DetailPrintType section.
 */
using Commons.Print;

namespace ZENBELIO.Core.Print
{
  public interface IDetailPrintFactory
  {
    IPrintTask BuildDocument(DetailPrintType detailType);
  }
}
