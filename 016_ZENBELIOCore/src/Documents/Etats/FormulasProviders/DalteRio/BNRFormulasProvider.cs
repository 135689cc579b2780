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
        private const string SoldeDebut = "330500";
        private const string OperationsApparentes = "331000";
        private const string Dividendes = "333500,334500";
        /// <summary>
        /// Other movements, with the interest on shareholders' notes (337500) and the contributed
        /// surplus and other capital section (s338000), which the opening balance
        /// (SousLigneSoldeDebutActionnaires) counts with the retained earnings.
        /// </summary>
        private const string Autres = "333000,335000,336000,336500,337500,s338000";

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

            // Solde debut and the related party operations are read from their accounts.
            Compte("main.Solde debut.Solde", SoldeDebut, false);
            Compte("main.Solde debut.Operation apparente", OperationsApparentes, false);

            // Benefice net
            ICell resultatCourant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
            ICell resultatPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");
            _provider.SetCell("main.Benefice net.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(resultatCourant.GetValue<Montant>)) { Register = h => resultatCourant.ValueChanged += h, Unregister = h => resultatCourant.ValueChanged -= h });
            _provider.SetCell("main.Benefice net.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(resultatPrecedent.GetValue<Montant>)) { Register = h => resultatPrecedent.ValueChanged += h, Unregister = h => resultatPrecedent.ValueChanged -= h });

            // Dividendes declared in the period are debits of this credit account: inverted, they
            // show positive and are deducted. The other movements keep the account's sign.
            Compte("main.Dividendes", Dividendes, true);
            Compte("main.Autres", Autres, false);

            // Solde fin = opening balance + related party operations + net income - dividends
            // + other movements.
            SetSoldeFin("Courant");
            SetSoldeFin("Precedent");
        }

        /// <summary>
        /// A line read from its accounts for both periods, inverted for debits of this credit
        /// account.
        /// </summary>
        private void Compte(string ligne, string comptes, bool inverse)
        {
            _provider.SetCell(ligne + ".Courant", new Value<Montant>(inverse ? Chiffrier.CourantInverseFormula(comptes) : Chiffrier.CourantFormula(comptes)) { Register = h => Chiffrier.Handler(comptes).LignesChanged += h, Unregister = h => Chiffrier.Handler(comptes).LignesChanged -= h });
            _provider.SetCell(ligne + ".Precedent", new Value<Montant>(inverse ? Chiffrier.ComparatifInverseFormula(comptes) : Chiffrier.ComparatifFormula(comptes)) { Register = h => Chiffrier.Handler(comptes).LignesChanged += h, Unregister = h => Chiffrier.Handler(comptes).LignesChanged -= h });
        }

        private void SetSoldeFin(string colonne)
        {
            ICell solde = Etat.GetCell(EtatTypes.BNR, "main.Solde debut", "Solde", colonne);
            ICell operations = Etat.GetCell(EtatTypes.BNR, "main.Solde debut", "Operation apparente", colonne);
            ICell benefice = Etat.GetCell(EtatTypes.BNR, "main", "Benefice net", colonne);
            ICell dividendes = Etat.GetCell(EtatTypes.BNR, "main", "Dividendes", colonne);
            ICell autres = Etat.GetCell(EtatTypes.BNR, "main", "Autres", colonne);
            _provider.SetCell("main.Solde fin." + colonne, new Value<Montant>
            {
                Method = () => solde.GetValue<Montant>() + operations.GetValue<Montant>() + benefice.GetValue<Montant>() - dividendes.GetValue<Montant>() + autres.GetValue<Montant>(),
                Register = h =>
                {
                    solde.ValueChanged += h;
                    operations.ValueChanged += h;
                    benefice.ValueChanged += h;
                    dividendes.ValueChanged += h;
                    autres.ValueChanged += h;
                },
                Unregister = h =>
                {
                    solde.ValueChanged -= h;
                    operations.ValueChanged -= h;
                    benefice.ValueChanged -= h;
                    dividendes.ValueChanged -= h;
                    autres.ValueChanged -= h;
                }
            });
        }
    }
}
