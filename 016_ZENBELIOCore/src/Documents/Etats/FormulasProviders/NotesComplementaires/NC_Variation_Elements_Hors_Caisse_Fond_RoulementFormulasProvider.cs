/*
 * Builds the formula set for a note comparing ledger balances by section. On construction it
 * creates one FormulasProvider, and initialize registers on it the note's activation, its title
 * number, two period labels, a label and a current amount for each of ten rows, and a total for
 * each period. Row amounts come from Chiffrier through Variation for the six rows under the
 * Diminution header and through VariationInverse for the four under Augmentation. The static
 * formula helpers are shared by every instance and must be assigned before the constructor runs.
 * Totals are recomputed from the row cells through ValueChanged subscriptions, not read again from
 * the ledger.
 */
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires {
  public class NC_Variation_Elements_Hors_Caisse_Fond_RoulementFormulasProvider {
    /// <summary>
    /// These six static sources are shared by all instances. initialize dereferences Etat,
    /// Chiffrier, Annees and Visibility at construction, while Orders and Entreprise are only
    /// reached inside formulas. A null property therefore fails either at construction or at the
    /// first evaluation.
    /// </summary>
    public static AnneesFormulas Annees { get; set; }
    public static Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier { get; set; }
    public static Core.Documents.Etats.Formulas.EntrepriseFormulas Entreprise { get; set; }
    public static Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }
    public static Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }
    public static Core.Documents.Etats.Formulas.VisibilityFormulas Visibility { get; set; }

    /// <summary>
    /// Selection strings are passed unchanged to Chiffrier.LibelleSectionFormula, Comparatif and
    /// Courant. The two *_COURANT strings feed only the amounts, and the matching *_SECTION strings
    /// supply only the labels, so a row's label and its amount can cover different selections.
    /// </summary>
    private const string _CREANCES_SECTION = "s120000";
    private const string _CREANCES_COURANT = "s120000/127000/127100";
    private const string _AVANCES_SECTION = "s130000";
    private const string _IMPOTS_RECEVOIR_SECTION = "s135000";
    private const string _STOCKS_SECTION = "s140000";
    private const string _FRAIS_SECTION = "s145000";
    private const string _INTERETS_LIGNE = "114000";
    private const string _CREDITEURS_SECTION = "s215000";
    private const string _CREDITEURS_COURANT = "s215000/219400-219800/222000-222200,s230000";
    private const string _IMPOTS_PAYER_SECTION = "s240000";
    private const string _DIVIDENDES_PAYER_SECTION = "s235000";
    private const string _PRODUITS_SECTION = "s245000";

    /// <summary>
    /// This provider is created once in the constructor and filled by initialize. Callers read it
    /// through FormulasProvider, and by then every cell and row is already registered.
    /// </summary>
    private readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;
    public FormulasProvider FormulasProvider {
      get { return provider; }
    }

    public NC_Variation_Elements_Hors_Caisse_Fond_RoulementFormulasProvider() {
      this.provider = new ZENBELIO.Documents.Etats.Formules.FormulasProvider();
      // initialize must run after provider is assigned, because every registration goes through
      // it.
      initialize();
    }

    private void initialize() {
      // show/hide all etat.
      {
        var ActivatedCheckBox = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Titre", "CheckBox");
        // The whole note's activation follows the title checkbox. Method reads the checkbox's
        // bool, and Register and Unregister let the provider attach its own handler to
        // ValueChanged, so toggling the box re-evaluates the state.
        provider.SetEtat(new Activated {
          Method = () => ActivatedCheckBox.GetValue<bool>(),
          Register = h => ActivatedCheckBox.ValueChanged += h,
          Unregister = h => ActivatedCheckBox.ValueChanged -= h
        });
      }

      // The number is looked up inside a lambda, so it reflects the note's current position in
      // Orders each time it is evaluated, not its position at construction.
      provider.SetCell<string>("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement)));

      provider.SetCell<string>("Main.Periode.Courant", new Value<string>(Annees.AnneeCourante));
      provider.SetCell<string>("Main.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

      // The Diminution header's visibility comes from Visibility.NotEmpty over exactly the six
      // rows listed here. A row added under this header must also be added to this list, or it
      // will have no effect on whether the header shows.
      provider.SetRow("Main.Diminution"
        , new Visibility(Visibility.NotEmpty(VisibleState.Visible, 1
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Creances")
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Avances")
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Impots recevoir")
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Stocks")
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Frais")
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Interets"))));
      // Each row follows the same order: label, current amount formula, a Precedent cell
      // registered with no formula, then GetCell references to both amount cells, which the totals
      // below capture.
      provider.SetCell<string>("Main.Creances.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_CREANCES_SECTION)));
      // Variation is Comparatif minus Courant, so with Comparatif at 500 and Courant at 800 this
      // row shows -300.
      provider.SetCell<Montant>("Main.Creances.Courant", new Value<Montant>(() => { return Variation(_CREANCES_COURANT); }));
      // No value source is given here, so Total.Precedent sums whatever value this cell holds.
      provider.SetCell<Montant>("Main.Creances.Precedent");
      var CreancesCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Creances", "Courant");
      var CreancesPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Creances", "Precedent");

      // Unlike the other rows, this label comes from the entity's legal form through
      // AvancesLibelle and not from a ledger section name.
      provider.SetCell<string>("Main.Avances.Libelle", new Value<string>(AvancesLibelle));
      provider.SetCell<Montant>("Main.Avances.Courant", new Value<Montant>(() => { return Variation(_AVANCES_SECTION); }));
      provider.SetCell<Montant>("Main.Avances.Precedent");
      var AvancesCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Avances", "Courant");
      var AvancesPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Avances", "Precedent");

      provider.SetCell<string>("Main.Impots recevoir.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_IMPOTS_RECEVOIR_SECTION)));
      provider.SetCell<Montant>("Main.Impots recevoir.Courant", new Value<Montant>(() => { return Variation(_IMPOTS_RECEVOIR_SECTION); }));
      provider.SetCell<Montant>("Main.Impots recevoir.Precedent");
      var ImpotsRecevoirCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Impots recevoir", "Courant");
      var ImpotsRecevoirPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Impots recevoir", "Precedent");

      provider.SetCell<string>("Main.Stocks.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_STOCKS_SECTION)));
      provider.SetCell<Montant>("Main.Stocks.Courant", new Value<Montant>(() => { return Variation(_STOCKS_SECTION); }));
      provider.SetCell<Montant>("Main.Stocks.Precedent");
      var StocksCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Stocks", "Courant");
      var StocksPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Stocks", "Precedent");

      provider.SetCell<string>("Main.Frais.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_FRAIS_SECTION)));
      provider.SetCell<Montant>("Main.Frais.Courant", new Value<Montant>(() => { return Variation(_FRAIS_SECTION); }));
      provider.SetCell<Montant>("Main.Frais.Precedent");
      var FraisCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Frais", "Courant");
      var FraisPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Frais", "Precedent");

      // This row uses the single selection _INTERETS_LIGNE for both its label and its amount.
      provider.SetCell<string>("Main.Interets.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_INTERETS_LIGNE)));
      provider.SetCell<Montant>("Main.Interets.Courant", new Value<Montant>(() => { return Variation(_INTERETS_LIGNE); }));
      provider.SetCell<Montant>("Main.Interets.Precedent");
      var InteretsCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Interets", "Courant");
      var InteretsPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Interets", "Precedent");

      // The same visibility rule applies to the Augmentation header, driven only by the four rows
      // listed here.
      provider.SetRow("Main.Augmentation"
        , new Visibility(Visibility.NotEmpty(VisibleState.Visible, 1
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Crediteurs")
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Dividendes payer")
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Impots payer")
          , Etat.GetRow(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Produits"))));
      provider.SetCell<string>("Main.Crediteurs.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_CREDITEURS_SECTION)));
      // Rows under Augmentation use VariationInverse, which is Courant minus Comparatif. With
      // Comparatif at 500 and Courant at 800 this row shows +300, the opposite sign of a
      // Diminution row with the same balances.
      provider.SetCell<Montant>("Main.Crediteurs.Courant", new Value<Montant>(() => { return VariationInverse(_CREDITEURS_COURANT); }));
      provider.SetCell<Montant>("Main.Crediteurs.Precedent");
      var CrediteursCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Crediteurs", "Courant");
      var CrediteursPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Crediteurs", "Precedent");

      provider.SetCell<string>("Main.Dividendes payer.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_DIVIDENDES_PAYER_SECTION)));
      provider.SetCell<Montant>("Main.Dividendes payer.Courant", new Value<Montant>(() => { return VariationInverse(_DIVIDENDES_PAYER_SECTION); }));
      provider.SetCell<Montant>("Main.Dividendes payer.Precedent");
      var DividendesPayerCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Dividendes payer", "Courant");
      var DividendesPayerPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Dividendes payer", "Precedent");

      provider.SetCell<string>("Main.Impots payer.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_IMPOTS_PAYER_SECTION)));
      provider.SetCell<Montant>("Main.Impots payer.Courant", new Value<Montant>(() => { return VariationInverse(_IMPOTS_PAYER_SECTION); }));
      provider.SetCell<Montant>("Main.Impots payer.Precedent");
      var ImpotsPayerCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Impots payer", "Courant");
      var ImpotsPayerPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Impots payer", "Precedent");

      provider.SetCell<string>("Main.Produits.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_PRODUITS_SECTION)));
      provider.SetCell<Montant>("Main.Produits.Courant", new Value<Montant>(() => { return VariationInverse(_PRODUITS_SECTION); }));
      provider.SetCell<Montant>("Main.Produits.Precedent");
      var ProduitsCourant = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Produits", "Courant");
      var ProduitsPrecedent = Etat.GetCell(NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Produits", "Precedent");

      // This total adds all ten Courant cells from both headers. Because each row already carries
      // its own sign from Variation or VariationInverse, the cells are added as they are.
      provider.SetCell<Montant>("Main.Total.Courant"
        , new Value<Montant>() {
          Method = () => {
            return CreancesCourant.GetValue<Montant>() + AvancesCourant.GetValue<Montant>() + ImpotsRecevoirCourant.GetValue<Montant>() + StocksCourant.GetValue<Montant>() + FraisCourant.GetValue<Montant>() + InteretsCourant.GetValue<Montant>()
              + CrediteursCourant.GetValue<Montant>() + DividendesPayerCourant.GetValue<Montant>() + ImpotsPayerCourant.GetValue<Montant>() + ProduitsCourant.GetValue<Montant>();
          },
          Register = (h) => {
            // The same handler is subscribed to each of the ten cells, so the total is recomputed
            // when any one of them changes. A new row must be added to Method, Register and
            // Unregister alike, or the total either leaves it out or stops refreshing when it
            // changes.
            CreancesCourant.ValueChanged += h; AvancesCourant.ValueChanged += h; ImpotsRecevoirCourant.ValueChanged += h; StocksCourant.ValueChanged += h; FraisCourant.ValueChanged += h; InteretsCourant.ValueChanged += h;
            CrediteursCourant.ValueChanged += h; DividendesPayerCourant.ValueChanged += h; ImpotsPayerCourant.ValueChanged += h; ProduitsCourant.ValueChanged += h;
          },
          Unregister = (h) => {
            // Unregister must detach exactly the cells that Register attached, or the handler
            // stays subscribed to some of them.
            CreancesCourant.ValueChanged -= h; AvancesCourant.ValueChanged -= h; ImpotsRecevoirCourant.ValueChanged -= h; StocksCourant.ValueChanged -= h; FraisCourant.ValueChanged -= h; InteretsCourant.ValueChanged -= h;
            CrediteursCourant.ValueChanged -= h; DividendesPayerCourant.ValueChanged -= h; ImpotsPayerCourant.ValueChanged -= h; ProduitsCourant.ValueChanged -= h;
          }
        });
      // This mirrors the Courant total over the ten Precedent cells, none of which gets a formula
      // in this class.
      provider.SetCell<Montant>("Main.Total.Precedent"
        , new Value<Montant>() {
          Method = () => {
            return CreancesPrecedent.GetValue<Montant>() + AvancesPrecedent.GetValue<Montant>() + ImpotsRecevoirPrecedent.GetValue<Montant>() + StocksPrecedent.GetValue<Montant>() + FraisPrecedent.GetValue<Montant>() + InteretsPrecedent.GetValue<Montant>()
              + CrediteursPrecedent.GetValue<Montant>() + DividendesPayerPrecedent.GetValue<Montant>() + ImpotsPayerPrecedent.GetValue<Montant>() + ProduitsPrecedent.GetValue<Montant>();
          },
          Register = (h) => {
            CreancesPrecedent.ValueChanged += h; AvancesPrecedent.ValueChanged += h; ImpotsRecevoirPrecedent.ValueChanged += h; StocksPrecedent.ValueChanged += h; FraisPrecedent.ValueChanged += h; InteretsPrecedent.ValueChanged += h;
            CrediteursPrecedent.ValueChanged += h; DividendesPayerPrecedent.ValueChanged += h; ImpotsPayerPrecedent.ValueChanged += h; ProduitsPrecedent.ValueChanged += h;
          },
          Unregister = (h) => {
            CreancesPrecedent.ValueChanged -= h; AvancesPrecedent.ValueChanged -= h; ImpotsRecevoirPrecedent.ValueChanged -= h; StocksPrecedent.ValueChanged -= h; FraisPrecedent.ValueChanged -= h; InteretsPrecedent.ValueChanged -= h;
            CrediteursPrecedent.ValueChanged -= h; DividendesPayerPrecedent.ValueChanged -= h; ImpotsPayerPrecedent.ValueChanged -= h; ProduitsPrecedent.ValueChanged -= h;
          }
        });
    }

    /// <summary>
    /// Variation and VariationInverse are exact negatives of each other for the same selection, so
    /// the helper a row uses alone sets its sign.
    /// </summary>
    Montant Variation(string _selection) { return Chiffrier.Comparatif(_selection) - Chiffrier.Courant(_selection); }
    Montant VariationInverse(string _selection) { return Chiffrier.Courant(_selection) - Chiffrier.Comparatif(_selection); }

    /// <summary>
    /// Picks the caption for legal form: shareholders for companies, partners for the partnership
    /// forms and co-exploitation, and a plain caption for every other form.
    /// </summary>
    string AvancesLibelle() {
      // Any EntiteJuridique value not listed here falls through to the plain caption.
      switch (Entreprise.EntiteJuridique) {
      case EntiteJuridique.Societe_Capital_Action: return "Avances aux actionnaires";
      case EntiteJuridique.Societe_Commandite:
      case EntiteJuridique.Societe_Nom_Collectif:
      case EntiteJuridique.Societe_Participation:
      case EntiteJuridique.Co_Exploitation:
        return "Avances aux associés";
      default: return "Avances";
      }
    }
  }
}
