using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    /// <summary>
    /// Statement of retained earnings of a company: opening balance from the worksheet, related
    /// party operations entered by the user, net income of the results statement, dividends, and
    /// the closing balance. The diagnostics check that the opening balance plus the related party
    /// operations equals the prior closing balance.
    /// </summary>
    public class BNRFormulasProvider
    {
        private const string Benefices = "s330000";
        private const string Dividendes = "338000";

        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        private readonly FormulasProvider _provider;

        public BNRFormulasProvider()
        {
            _provider = new FormulasProvider();
            Initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return _provider; }
        }

        private void Initialize()
        {
            // Produced when the retained-earnings print option is set and the entity is a company.
            _provider.SetEtat(new Activated { Method = () => Entreprise.ImprimerBnr && Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action },
                new Titre
                {
                    Method = () => Chiffrier.LibelleSection(Benefices),
                    Register = (h) => Entreprise.EntiteJuridiqueChanged += h,
                    Unregister = (h) => Entreprise.EntiteJuridiqueChanged -= h
                });

            _provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            _provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));
            _provider.SetCell("main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
            _provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));
            _provider.SetFixedRow("main.Periode");
            _provider.SetFixedRow("main.PeriodeMois");
            _provider.SetFixedRow("main.Dollars");

            // Solde debut: the worksheet holds the opening balance of retained earnings (net income
            // is not closed into it), so both years are read from the accounts.
            _provider.SetCell("main.Solde debut.Solde.Courant", new Value<Montant>(Chiffrier.CourantFormula(Benefices)) { Register = h => Chiffrier.Handler(Benefices).LignesChanged += h, Unregister = h => Chiffrier.Handler(Benefices).LignesChanged -= h });
            _provider.SetCell("main.Solde debut.Solde.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(Benefices)) { Register = h => Chiffrier.Handler(Benefices).LignesChanged += h, Unregister = h => Chiffrier.Handler(Benefices).LignesChanged -= h });
            // Related party operations are entered by the user.
            _provider.SetCell<Montant>("main.Solde debut.Operation apparente.Courant");
            _provider.SetCell<Montant>("main.Solde debut.Operation apparente.Precedent");

            // Benefice net
            ICell resultatCourant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
            ICell resultatPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");
            _provider.SetCell("main.Benefice net.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(resultatCourant.GetValue<Montant>)) { Register = h => resultatCourant.ValueChanged += h, Unregister = h => resultatCourant.ValueChanged -= h });
            _provider.SetCell("main.Benefice net.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(resultatPrecedent.GetValue<Montant>)) { Register = h => resultatPrecedent.ValueChanged += h, Unregister = h => resultatPrecedent.ValueChanged -= h });

            // Dividendes declared in the period, shown as a deduction.
            _provider.SetCell("main.Dividendes.Courant", new Value<Montant>(() => Chiffrier.Courant(Dividendes)) { Register = h => Chiffrier.Handler(Dividendes).LignesChanged += h, Unregister = h => Chiffrier.Handler(Dividendes).LignesChanged -= h });
            _provider.SetCell("main.Dividendes.Precedent", new Value<Montant>(() => Chiffrier.Comparatif(Dividendes)) { Register = h => Chiffrier.Handler(Dividendes).LignesChanged += h, Unregister = h => Chiffrier.Handler(Dividendes).LignesChanged -= h });
            _provider.SetRow("main.Dividendes", new Visibility(Visibility.NotEmpty(VisibleState.Visible, Etat.GetRow(EtatTypes.BNR, "main", "Dividendes"))));

            // Solde fin = opening balance + related party operations + net income - dividends.
            SetSoldeFin("Courant");
            SetSoldeFin("Precedent");
        }

        private void SetSoldeFin(string colonne)
        {
            ICell solde = Etat.GetCell(EtatTypes.BNR, "main.Solde debut", "Solde", colonne);
            ICell operations = Etat.GetCell(EtatTypes.BNR, "main.Solde debut", "Operation apparente", colonne);
            ICell benefice = Etat.GetCell(EtatTypes.BNR, "main", "Benefice net", colonne);
            ICell dividendes = Etat.GetCell(EtatTypes.BNR, "main", "Dividendes", colonne);
            _provider.SetCell("main.Solde fin." + colonne, new Value<Montant>
            {
                Method = () => solde.GetValue<Montant>() + operations.GetValue<Montant>() + benefice.GetValue<Montant>() - dividendes.GetValue<Montant>(),
                Register = h =>
                {
                    solde.ValueChanged += h;
                    operations.ValueChanged += h;
                    benefice.ValueChanged += h;
                    dividendes.ValueChanged += h;
                },
                Unregister = h =>
                {
                    solde.ValueChanged -= h;
                    operations.ValueChanged -= h;
                    benefice.ValueChanged -= h;
                    dividendes.ValueChanged -= h;
                }
            });
        }
    }
}
