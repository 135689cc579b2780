/*
 * Read-only access to the current and previous periods, plus two fiscal-year flags.
 */
namespace ZENBELIO.Data.Entreprises.Clients
{
    public interface IPeriodeProvider
    {
        Periode PeriodeCourante { get; }
        Periode PeriodePrecedente { get; }
        bool AnneeFiscaleUnique { get; }
        bool AnneeFlottante { get; }
    }
}
