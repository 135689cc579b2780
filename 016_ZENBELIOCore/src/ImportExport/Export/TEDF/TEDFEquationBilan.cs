using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
    /// <summary>
    /// The balance sheet side of the TEDF equations, from the worksheet's current amounts: assets
    /// (lines 1xxxxx), liabilities (2xxxxx) and equity (3xxxxx) without the year's profit lines.
    /// Benefice is the profit the balance sheet implies (assets - liabilities - equity), printed
    /// beside BeneficeCTB, the profit carried on the equity profit lines (as in
    /// TEDFEquationResultats). The model marks the Passif and Avoir sections PosteInverse, so their
    /// Courant is already credit-positive and every side sums Courant.
    /// </summary>
    public class TEDFEquationBilan
    {
        private static readonly string[] LignesBenefice = { "302000", "312500", "332500" };

        public Montant Actif { get; private set; }
        public Montant Passif { get; private set; }
        public Montant Capitaux { get; private set; }
        public Montant BeneficeCTB { get; private set; }
        public Montant Benefice => Actif - Passif - Capitaux;

        public TEDFEquationBilan(IChiffrier _chiffrier)
        {
            Actif = Somme(SousLignes(_chiffrier, l => l.NoLigne.StartsWith("1")));
            Passif = Somme(SousLignes(_chiffrier, l => l.NoLigne.StartsWith("2")));
            Capitaux = Somme(SousLignes(_chiffrier, l => l.NoLigne.StartsWith("3") && !LignesBenefice.Contains(l.NoLigne)));
            BeneficeCTB = Somme(SousLignes(_chiffrier, l => LignesBenefice.Contains(l.NoLigne)));
        }

        private static IEnumerable<ISousLigne> SousLignes(IChiffrier _chiffrier, System.Func<ILigne, bool> _filtre)
        {
            return _chiffrier.Lignes.Where(l => l.NoLigne.Length == 6 && _filtre(l)).SelectMany(l => l.SousLignes);
        }

        private static Montant Somme(IEnumerable<ISousLigne> _sousLignes)
        {
            Montant total = Montant.Zero;
            foreach (ISousLigne sl in _sousLignes)
                total += sl.Courant;
            return total;
        }
    }
}
