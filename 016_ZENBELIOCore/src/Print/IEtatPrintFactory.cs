using ZENBELIO.Data.Entreprises;
using  ZENBELIO.Documents;
using Commons.Print;
using System.Collections.Generic;

namespace ZENBELIO.Core.Print
{
  /// <summary>
  /// Factory to produce print tasks for Etats
  /// </summary>
  public interface IEtatPrintFactory
  {
    /// <summary>
    /// Builds an <see cref="PrintTask"/> from the ordered documents.
    /// </summary>
    /// <param name="orderedDocuments"> The documents to build the <see cref="PrintTask"/> with.</param>
    /// <returns>A PrintTask ready to print.</returns>
    IPrintTask BuildDocument(OrderedDocuments orderedDocuments);

    /// <summary>
    /// Builds an <see cref="PrintTask"/> from the document.
    /// </summary>
    /// <param name="docObj"> The document to build the <see cref="PrintTask"/> with.</param>
    /// <returns>A PrintTask ready to print.</returns>
    IPrintTask BuildDocument(Document docObj);

    /// <summary>
    /// Builds an <see cref="PrintTask"/> from the document.
    /// </summary>
    /// <param name="etatDocObj"> The document to build the <see cref="PrintTask"/> with.</param>
    /// <returns>A PrintTask ready to print.</returns>
    IPrintTask BuildDocument(Document etatDocObj, IEnumerable<Document> documents);

    /// <summary>
    /// Builds an <see cref="PrintTask"/> from the ordered documents.
    /// </summary>
    /// <param name="orderedDocuments"> The documents to build the <see cref="PrintTask"/> with.</param>
    /// <param name="printOptions"> ORed <see cref="PrintOptions"/> values.</param>
    /// <returns>A PrintTask ready to print.</returns>
    IPrintTask BuildDocument(OrderedDocuments orderedDocuments, PrintOptions printOptions);

    /// <summary>
    /// Builds an <see cref="PrintTask"/> from the document.
    /// </summary>
    /// <param name="docObj"> The document to build the <see cref="PrintTask"/> with.</param>
    /// <param name="printOptions"> ORed <see cref="PrintOptions"/> values.</param>
    /// <returns>A PrintTask ready to print.</returns>
    IPrintTask BuildDocument(Document docObj, PrintOptions printOptions);

    /// <summary>
    /// Builds an <see cref="PrintTask"/> from the document.
    /// </summary>
    /// <param name="etatDocObj"> The document to build the <see cref="PrintTask"/> with.</param>
    /// <param name="printOptions"> ORed <see cref="PrintOptions"/> values.</param>
    /// <returns>A PrintTask ready to print.</returns>
    IPrintTask BuildDocument(Document etatDocObj, IEnumerable<Document> documents, PrintOptions printOptions);
  }
}
