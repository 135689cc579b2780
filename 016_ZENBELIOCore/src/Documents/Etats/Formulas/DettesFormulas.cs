using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
    /// <summary>
    /// Long-term debt movements read from the debt details of the worksheet sub-lines.
    /// </summary>
    public class DettesFormulas
    {
        private readonly ChiffrierFormulas chiffrier;

        public DettesFormulas(ChiffrierFormulas chiffrier)
        {
            this.chiffrier = chiffrier ?? throw new ArgumentNullException(nameof(chiffrier));
        }

        private static IEnumerable<DetailDetteLongTerme> getDettes(ISousLigne sousLigne) =>
            sousLigne.Details.Select(d => d as DetailDetteLongTerme).Where(d => d != null);

        /// <summary>
        /// Capital repaid in the period on the debts of one sub-line.
        /// </summary>
        public Montant RemboursementCapital(ISousLigne sousLigne) =>
            getDettes(sousLigne).Aggregate(Montant.Zero, (m, d) => m + d.CapitalRembourse);

        /// <summary>
        /// Capital repaid in the period on the debts under the given lines.
        /// </summary>
        public Montant RemboursementCapital(string noLignes) =>
            chiffrier.GetLignes(noLignes)
                .SelectMany(l => l.SousLignes)
                .Aggregate(Montant.Zero, (m, sl) => m + RemboursementCapital(sl));

        /// <summary>
        /// New borrowings of the period on the debts of the given sub-lines.
        /// </summary>
        public Montant NouvelEmprunt(IEnumerable<ISousLigne> sousLignes) =>
            sousLignes
                .SelectMany(getDettes)
                .Aggregate(Montant.Zero, (m, d) => m + d.NewEmprunt);
    }
}
