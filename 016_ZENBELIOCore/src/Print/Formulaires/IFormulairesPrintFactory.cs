/*
 * Returns concrete PrintTask objects rather than IPrintTask; the bank Consentement form takes a
 * CompteBancaire.
 */
using Commons.Print;
using ZENBELIO.Data.Entreprises.Clients;
namespace ZENBELIO.Core.Print.Formulaires
{
  public interface IFormulairesPrintFactory
  {
    PrintTask PrintConsentementBancaire(CompteBancaire _Compte);
    PrintTask PrintConsentementTEDF();
    PrintTask PrintFournisseurs();
    PrintTask PrintConsentementFadq();
  }
}
