using System;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
    /// <summary>
    /// Period labels and dates of the current client for report formulas: the years shown in the
    /// column headers, the number of months of each period and the period bounds.
    /// </summary>
    public class AnneesFormulas
    {
        private readonly EntrepriseFormulas _entreprise;

        public AnneesFormulas(EntrepriseFormulas entreprise)
        {
            _entreprise = entreprise ?? throw new ArgumentNullException(nameof(entreprise));
        }

        /// <summary>
        /// Calendar year in which the current period ends, e.g. "2011" for a period ending
        /// 31 March 2011.
        /// </summary>
        public string AnneeCourante() => _entreprise.Periodes.Courant.Fin.Year.ToString();

        public string AnneePrecedente() => _entreprise.Periodes.Precedent.Fin.Year.ToString();

        /// <summary>
        /// Length of the current period in months, e.g. "12 mois".
        /// </summary>
        public string TotalMoisAnneeCourante() => TotalMois(_entreprise.Periodes.Courant.GetMonths());

        public string TotalMoisAnneePrecedente() => TotalMois(_entreprise.Periodes.Precedent.GetMonths());

        public DateTime DebutPeriodePrecedenteDate() => _entreprise.Periodes.Precedent.Debut;

        public DateTime FinPeriodeCouranteDate() => _entreprise.Periodes.Courant.Fin;

        private static string TotalMois(int mois) => string.Format("{0} mois", mois);
    }
}
