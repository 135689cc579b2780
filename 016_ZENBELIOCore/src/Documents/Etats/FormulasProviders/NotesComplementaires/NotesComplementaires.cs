/*
 * Builds the live formulas for two complementary notes of a financial statement: one for
 * post-balance-sheet events and one for contingencies. Each class creates its own FormulasProvider
 * in its constructor and fills it in initialize(). It registers an activation rule tied to the
 * note title's checkbox, a note-number cell, and, for the first note, a twelve-line acquisitions
 * table with a total and row-visibility rules. Formulas pair a Method that computes a value with
 * Register/Unregister delegates that attach or detach a handler on the source cells' ValueChanged
 * events, so dependents can refresh. Each class's static Etat must be set before it is
 * constructed, because initialize() resolves cells from it right away.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
  public class NC_Evenements_Posterieurs_BilanFormulasProvider
  {
    #region Attributes

    /// <summary>
    /// Filled once by initialize() and handed out unchanged through the FormulasProvider property;
    /// readonly, so the same instance is kept for the object's lifetime.
    /// </summary>
    readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;

    /// <summary>
    /// Static and shared by all instances; read only inside the note-number lambda, so it must be
    /// set by the time that value is computed, not at construction.
    /// </summary>
    public static ZENBELIO.Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }

    /// <summary>
    /// Static; initialize() calls GetCell on it during construction, so a null here makes the
    /// constructor throw.
    /// </summary>
    public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }
    /// <summary>
    /// Static, read only when a row-visibility lambda is evaluated, not when the rules are
    /// registered.
    /// </summary>
    public static ZENBELIO.Core.Documents.Etats.Formulas.VisibilityFormulas Visibility { get; set; }

    #endregion Attributes

    #region Constructeurs

    /// <summary>
    /// Builds the provider before calling initialize(), because initialize() registers every
    /// formula into that field.
    /// </summary>
    public NC_Evenements_Posterieurs_BilanFormulasProvider()
    {
      this.provider = new ZENBELIO.Documents.Etats.Formules.FormulasProvider();
      this.initialize();
    }

    #endregion Constructeurs
    /// <summary>
    /// Gives callers the populated provider; nothing can be added to it from outside except through
    /// the provider's own methods.
    /// </summary>
    public ZENBELIO.Documents.Etats.Formules.FormulasProvider FormulasProvider
    {
      get { return this.provider; }
    }
    /// <summary>
    /// Registers the activation rule, the cell formulas and the row-visibility rules into the
    /// provider, in that order; each setter is keyed by a dotted path of section, row and column
    /// names.
    /// </summary>
    private void initialize()
    {
      #region Tableau Activation

      {
        // Resolved once here and captured by the three delegates below, so the same cell instance
        // serves both reading and event subscription.
        ZENBELIO.Documents.Etats.ICell activated = NC_Evenements_Posterieurs_BilanFormulasProvider.Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main", "Titre", "CheckBox");

        // The note's activation state follows the title checkbox: Method reads it as a bool, and
        // Register/Unregister attach or detach the caller's handler so a toggle is pushed to
        // listeners.
        this.provider.SetEtat(new ZENBELIO.Documents.Etats.Formules.Activated()
        {
          Method = () => activated.GetValue<bool>(),
          Register = h => { activated.ValueChanged += h; },
          Unregister = h => { activated.ValueChanged -= h; },
        }
        );
      }
      #endregion Tableau Activation

      #region FormulasTable

      // The lambda defers the lookup, so the number comes from Orders each time the value is
      // computed, and it follows any reordering of the notes.
      provider.SetCell<string>("Main.Titre.NoNote", new Value<string>(() => NC_Evenements_Posterieurs_BilanFormulasProvider.Orders.GetNoteNumberWithDot(NoteTypes.NC_Evenements_Posterieurs_Bilan)));

      // Each of the twelve acquisition amounts for the current period gets a formula that always
      // yields Montant.Zero.
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 1.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 2.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 3.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 4.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 5.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 6.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 7.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 8.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 9.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 10.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 11.Courant", new Value<Montant>(() => Montant.Zero));
      provider.SetCell<Montant>("Main.Paragraphe 3.Acquisitions.Acquisitions 12.Courant", new Value<Montant>(() => Montant.Zero));
      // The twelve cells are fetched once and captured by the Total's delegates below; adding or
      // removing a line means updating these locals, the sum, Register and Unregister together.
      ICell acq1 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 1", "Courant");
      ICell acq2 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 2", "Courant");
      ICell acq3 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 3", "Courant");
      ICell acq4 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 4", "Courant");
      ICell acq5 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 5", "Courant");
      ICell acq6 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 6", "Courant");
      ICell acq7 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 7", "Courant");
      ICell acq8 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 8", "Courant");
      ICell acq9 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 9", "Courant");
      ICell acq10 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 10", "Courant");
      ICell acq11 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 11", "Courant");
      ICell acq12 = Etat.GetCell(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 12", "Courant");
      provider.SetCell("Main.Paragraphe 3.Acquisitions.Total.Courant",
        new Value<Montant>()
        {
          Method =
            () =>
              acq1.GetValue<Montant>() +
              acq2.GetValue<Montant>() +
              acq3.GetValue<Montant>() +
              acq4.GetValue<Montant>() +
              acq5.GetValue<Montant>() +
              acq6.GetValue<Montant>() +
              acq7.GetValue<Montant>() +
              acq8.GetValue<Montant>() +
              acq9.GetValue<Montant>() +
              acq10.GetValue<Montant>() +
              acq11.GetValue<Montant>() +
              acq12.GetValue<Montant>(),
          Register = h => { acq1.ValueChanged += h; acq2.ValueChanged += h; acq3.ValueChanged += h; acq4.ValueChanged += h; acq5.ValueChanged += h; acq6.ValueChanged += h; acq7.ValueChanged += h; acq8.ValueChanged += h; acq9.ValueChanged += h; acq10.ValueChanged += h; acq11.ValueChanged += h; acq12.ValueChanged += h; }, Unregister = h => { acq1.ValueChanged -= h; acq2.ValueChanged -= h; acq3.ValueChanged -= h; acq4.ValueChanged -= h; acq5.ValueChanged -= h; acq6.ValueChanged -= h; acq7.ValueChanged -= h; acq8.ValueChanged -= h; acq9.ValueChanged -= h; acq10.ValueChanged -= h; acq11.ValueChanged -= h; acq12.ValueChanged -= h; }

        });
      #endregion FormulasTable

      #region Visibilit?s
      // Calls Visibility.Visible with VisibleState.Visible, the number 1 and the twelve
      // acquisition rows, then applies the result to r. The rows are fetched from Etat on each
      // evaluation, not once at registration.
      provider.SetRow("Main.Paragraphe 3.Acquisitions.Ligne haut", new Visibility(r => Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 1"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 2"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 3"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 4"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 5"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 6"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 7"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 8"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 9"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 10"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 11"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 12")
        )(r)));
      // Same rule and same argument 1 as the row above, over the same twelve acquisition rows.
      provider.SetRow("Main.Paragraphe 3.Acquisitions.Ligne", new Visibility(r => Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 1"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 2"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 3"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 4"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 5"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 6"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 7"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 8"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 9"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 10"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 11"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 12")
        )(r)));
      // Same twelve rows as the separator rows, but passes 2 instead of 1 to Visibility.Visible,
      // so the total's rule is evaluated with a different argument from the two line rows.
      provider.SetRow("Main.Paragraphe 3.Acquisitions.Total", new Visibility(r => Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 1"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 2"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 3"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 4"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 5"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 6"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 7"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 8"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 9"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 10"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 11"),
        Etat.GetRow(NoteTypes.NC_Evenements_Posterieurs_Bilan, "Main.Paragraphe 3.Acquisitions", "Acquisitions 12")
        )(r)));
      #endregion Visibilit?s
    }
  } // class NC_Evenements_Posterieurs_BilanFormulasProvider

  /// <summary>
  /// Fills a smaller provider for the contingencies note: only activation, note number and one
  /// title row. It has no tables, no totals and no Visibility property.
  /// </summary>
  public class NC_EventualitesFormulasProvider
  {
    #region Attributes

    /// <summary>
    /// Same role as in the first class: created in the constructor and exposed unchanged through
    /// FormulasProvider.
    /// </summary>
    readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;

    /// <summary>
    /// Separate from the first class's Orders; each class's static properties must be set on their
    /// own.
    /// </summary>
    public static ZENBELIO.Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }

    /// <summary>
    /// Must be non-null before construction, since initialize() reads the checkbox cell from it
    /// immediately.
    /// </summary>
    public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }

    #endregion Attributes

    #region Constructeurs

    /// <summary>
    /// Creates the provider before initialize() runs, so the registrations have a target.
    /// </summary>
    public NC_EventualitesFormulasProvider()
    {
      this.provider = new ZENBELIO.Documents.Etats.Formules.FormulasProvider();
      this.initialize();
    }

    #endregion Constructeurs
    /// <summary>
    /// Returns the provider populated by initialize().
    /// </summary>
    public ZENBELIO.Documents.Etats.Formules.FormulasProvider FormulasProvider
    {
      get { return this.provider; }
    }
    /// <summary>
    /// Registers everything in one region; the activation rule comes first, as in the other class.
    /// </summary>
    private void initialize()
    {

      #region FormulasTable

      // The cell is looked up under NoteTypes.NC_Eventualites, so this checkbox is distinct from
      // the first note's checkbox.
      ICell activated = Etat.GetCell(NoteTypes.NC_Eventualites, "Main", "Titre", "CheckBox");
      // Activation mirrors the title checkbox; the handler passed to Register is attached to that
      // single cell only.
      provider.SetEtat(new Activated()
      {
        Method = () => activated.GetValue<bool>(),
        Register = h => { activated.ValueChanged += h; },
        Unregister = h => { activated.ValueChanged -= h; },
      }
      );
      // Deferred like the other note number, so Orders is consulted only when the value is
      // computed.
      provider.SetCell<string>("Main.Titre.NoNote", new Value<string>(() => NC_EventualitesFormulasProvider.Orders.GetNoteNumberWithDot(NoteTypes.NC_Eventualites)));
      // The lambda ignores r and returns VisibleState.Visible, so this title row is always shown
      // whatever the row's contents.
      provider.SetRow("Main.Afficher au bilan.Titre", new Visibility(r => VisibleState.Visible));

      #endregion FormulasTable

    }
  } // class NC_EventualitesFormulasProvider
}
