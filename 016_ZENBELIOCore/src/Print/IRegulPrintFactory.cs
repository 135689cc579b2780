/*
 * Builds print tasks for Regul, Reclassement, RegulRenversement and Sommaire documents; several
 * overloads accept a List of EcritureType passed as a filter.
 */
using System.Collections.Generic;
using Commons.Print;
using ZENBELIO.Data.Chiffrier.Regularisations;

namespace ZENBELIO.Core.Print
{
  public interface IRegulPrintFactory
  {
    IPrintTask BuildDocumentRegul();
    IPrintTask BuildDocumentRegul(List<EcritureType> filter);
    IPrintTask BuildDocumentReclassement(List<EcritureType> filter);
    IPrintTask BuildDocumentRegulRenversement();
    IPrintTask BuildDocumentSommaire();
    IPrintTask BuildDocumentSommaire(List<EcritureType> filter);
    IPrintTask BuildDocumentSommaireRegularisation();
  }
}
