/*
 * Registers the formulas that fill the note of type NC_Principales_Conventions_Comptables. Each
 * step in initialize binds a row or cell path of the note to a value, visibility or items formula
 * and stores it in the owned FormulasProvider, which the FormulasProvider property exposes. The
 * static Immos, Entreprise, Orders, Etat, Chiffrier and Visibility properties are the shared
 * sources these formulas read. They must be assigned before any instance is built, because the
 * constructor resolves cells and builds item mappers through them at once. Four method tables turn
 * sub-lines into three-column items (Libelle, Type, Taux), and a count over those items picks
 * singular or plural wording next to each table. Checkbox cells of the note decide which
 * subsections show, how two sections number their sub-headings through a Sequence each, and
 * whether the main title is singular or plural.
 */
using System;
using System.Linq;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Sequences;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    /// <summary>
    /// Holds no state besides its provider and the shared item-visibility rule. All setup happens
    /// in the constructor, so each new instance resolves cells again through the static sources and
    /// fills its own provider.
    /// </summary>
    public class NC_Principales_Conventions_ComptablesFormulasProvider
    {
        /// <summary>
        /// Receives every SetEtat, SetCell and SetRow registration made in initialize. It is
        /// read-only, so it stays the same object for the life of the instance.
        /// </summary>
        private readonly FormulasProvider provider;

        /// <summary>
        /// These properties are static, so every instance shares them. Lambdas below read them
        /// again at each evaluation, so reassigning one later changes what already-built formulas
        /// see. Values taken directly while initialize runs, such as the First() sub-lines passed
        /// to the special cases, stay as they were at construction.
        /// </summary>
        public static ImmoFormulas Immos { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Row visibility shared by the four method Item rows. An item shows only when its row's
        /// section is activated and its rate text does not begin with "0". For example, an item
        /// whose Taux text is "0 %" stays hidden even in an active section, while "20 %" is shown.
        /// The same "begins with 0" test is repeated in the wording formulas below; changing it
        /// here alone would let the visible rows and the singular/plural text disagree.
        /// </summary>
        private Visibility<TroisColonnesImmoMethodesFormulas> _MethodesItemVisibility =
            new Visibility<TroisColonnesImmoMethodesFormulas>(
                    new VisibilityFormula<TroisColonnesImmoMethodesFormulas>(
                            (r, i) =>
                                r.Section.Section.IsActivated
                                && !i.Taux.Invoke().StartsWith("0")
                                ? VisibleState.Visible : VisibleState.Hidden
                        )
                );

        /// <summary>
        /// Precondition: Etat, Orders, Entreprise, Immos and Chiffrier must already be set.
        /// initialize dereferences them directly, and a null static property throws
        /// NullReferenceException here. Field initializers, including _MethodesItemVisibility, have
        /// already run by the time this body starts.
        /// </summary>
        public NC_Principales_Conventions_ComptablesFormulasProvider()
        {
            // Must come before initialize, whose first registration writes into provider.
            provider = new FormulasProvider();
            initialize();
        }

        /// <summary>
        /// Exposes the provider that initialize filled. It is complete once the constructor
        /// returns, and this class registers nothing further afterwards.
        /// </summary>
        public FormulasProvider FormulasProvider { get { return provider; } }

        /// <summary>
        /// Registers every formula of the note in one pass. The brace blocks scope locals such as
        /// activated and sequence, so each subsection can reuse those names. Cells resolved in
        /// these blocks are captured by the lambdas and looked up only once; the visibility
        /// formulas that call Etat.GetCell inside their lambda look the cell up again at every
        /// evaluation.
        /// </summary>
        private void initialize()
        {
            {
                ICell activated = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main", "Titre", "CheckBox");
                // Ties the note's activated state to the main title checkbox. Method reads the
                // checkbox value, and Register/Unregister attach the caller's handler to its
                // ValueChanged, so toggling the box re-evaluates the state.
                provider.SetEtat(
                        new Activated
                        {
                            Method = () => activated.GetValue<bool>(),
                            Register = handler => activated.ValueChanged += handler,
                            Unregister = handler => activated.ValueChanged -= handler
                        }
                    );
            }
            // Note number with its trailing dot, taken from the order formulas for this note type.
            // No Register is given, so this value has no change hook of its own.
            provider.SetCell(
                    "Main.Titre.NoNote",
                    new Value<string>
                    {
                        Method = () => Orders.GetNoteNumberWithDot(NoteTypes.NC_Principales_Conventions_Comptables)
                    }
                );
            // Presentation paragraph: RaisonSociale fills {0} and the owner or partners phrase
            // fills {1}.
            provider.SetCell(
                    "Main.Presentation etats financiers.Texte.Libelle",
                    new Value<string>
                    {
                        Method = () =>
                            {
                                // Only Particulier_En_Affaires gets the owner phrase. Every other
                                // EntiteJuridique value gets the partners phrase, including any
                                // value added to the enumeration later.
                                var condPronoun = Entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Particulier_En_Affaires ? "du propriétaire" : "des associés";
                                // Both values are read at each evaluation, so a changed
                                // RaisonSociale appears on the next recalculation. A null
                                // RaisonSociale is formatted by string.Format as an empty string.
                                return
                                    string.Format(
                                            "{0} est une entreprise sans personnalité morale. "+
                                            "Les états financiers ne présentent pas tous les biens, dettes, produits et charges de son propriétaire, " +
                                            "ils ne tiennent compte que des actifs, passifs, produits et charges de l’entreprise. " +
                                            "Ils ne contiennent aucune charge liée à la rétribution du travail ou du capital du propriétaire. " +
                                            "De même, ils ne contiennent aucune charge d’impôts puisque le bénéfice de l’entreprise est imposé directement entre les mains {1}.",
                                        Entreprise.RaisonSociale,
                                        condPronoun
                                    );
                            }
                    }
                );

            // Mapper over the sub-lines matched by s170000, one item per sub-line (see
            // getMethodesItems). The same mapper feeds the Item rows and both wording formulas of
            // this section, so the rows and the wording count the same list.
            ItemsMapper<ISousLigne, TroisColonnesImmoMethodesFormulas> MethodesItemsBiens = getMethodesItems("s170000");
            // The subsection title row shows when at least one Item row under Main.Biens
            // loues.Methodes evaluates to Visible. When every item is hidden by the rate test or
            // by section activation, the title is hidden too.
            provider.SetRow("Main.Biens loues.Methodes.Titre", new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Biens loues.Methodes", "Item"))));
            // Repeated Item row. Its items come from MethodesItemsBiens, and Register hooks
            // LignesChanged on the handler for s170000. That string must stay equal to the one
            // passed to the mapper, or the rows would follow changes of a different selection than
            // the one they show.
            provider.SetRow(
                    "Main.Biens loues.Methodes.Item",
                    _MethodesItemVisibility,
                    new Items<TroisColonnesImmoMethodesFormulas>
                    {
                        Method = MethodesItemsBiens.GetItems,
                        Register = handler => Immos.Handler("s170000").LignesChanged += handler,
                        Unregister = handler => Immos.Handler("s170000").LignesChanged -= handler
                    }
                );

            // Each column cell of an Item row reads one formula from its row's item. The three
            // cells read Libelle, Type and Taux, matching the properties the mapper sets.
            provider.SetCell("Main.Biens loues.Methodes.Item.Libelle", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Libelle)));
            provider.SetCell("Main.Biens loues.Methodes.Item.Type", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Type)));
            provider.SetCell("Main.Biens loues.Methodes.Item.Taux", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Taux)));

            // Lead-in sentence whose wording follows the count of items whose rate text does not
            // begin with "0". Exactly one such item gives the singular variant; zero, or two or
            // more, give the plural original.
            provider.SetCell(
                    "Main.Biens loues.Texte.Libelle",
                    new Value<string>
                    {
                        Method = () =>
                            {
                                var msgAccounted = "Les biens loués en vertu de tels contrats sont comptabilisés au coût et ils sont amortis en fonction de leur durée de vie utile respective selon les méthodes et les taux indiqués ci-dessous.";
                                // Derives the singular sentence by substitution. If the plural
                                // sentence is reworded so this exact phrase no longer appears,
                                // Replace changes nothing and both variants become identical.
                                var msgAccountedMethode = msgAccounted.Replace("les méthodes et les taux indiqués", "la méthode et le taux indiqué");
                                // Counts with the same rate test as _MethodesItemVisibility but
                                // does not check section activation. Example: items with rate
                                // texts "0", "10 %" and "5 %" give a count of 2, so the plural
                                // sentence is used. If "5 %" became "0", the count would drop to 1
                                // and the singular sentence would be used.
                                return MethodesItemsBiens.GetItems().Where(i => !i.Taux.Invoke().StartsWith("0")).Count() != 1
                                        ? msgAccounted
                                        : msgAccountedMethode;
                            }
                    }
                );
            // The type column header uses the same count as the lead-in above. It reads "Méthode"
            // only when exactly one item passes the rate test, so header and sentence stay in
            // step.
            provider.SetCell(
                    "Main.Biens loues.Methodes.Titre.Type",
                    new Value<string>
                    {
                        Method = () => MethodesItemsBiens.GetItems().Where(i => !i.Taux.Invoke().StartsWith("0")).Count() != 1
                                      ? "Méthodes" : "Méthode"
                    }
                );

            // Expands each line of s175000 into its sub-lines, skips sub-lines of type
            // SousLigneAcImmo, and makes one item per remaining sub-line, keyed by NoLigneUnique.
            // Two special cases are added, each tied to an IsMatchFormula over its listed codes
            // and supplying one item with a fixed identifier. Their Type arguments call First()
            // while initialize runs, so each range must hold a sub-line by then or First() throws
            // InvalidOperationException. The equipment label calls First() inside its lambda, so
            // it runs at evaluation instead. Their rate formulas receive every sub-line of the
            // range.
            ItemsMapper<ILigne, TroisColonnesImmoMethodesFormulas> MethodesItemsCorporelles =
                new ItemsMapper<ILigne, TroisColonnesImmoMethodesFormulas>(
                        Chiffrier.GetLignesFormula("s175000"),
                        l => l.SousLignes.Where(sl => !(sl is SousLigneAcImmo))
                                .Select(
                                        sl =>
                                            new TroisColonnesImmoMethodesFormulas(sl.NoLigneUnique)
                                            {
                                                Libelle = Immos.LibelleFormula(sl),
                                                Type = Immos.TypeTexteFormula(sl),
                                                Taux = Immos.TauxTexteFormula(sl)
                                            }
                                    )
                    )
                .AddSpecialCase(
                        Chiffrier.IsMatchFormula("177700,177750,177800"),
                        new TroisColonnesImmoMethodesFormulas("IMMO_CORPORELLES_INFORMATIQUE")
                        {
                            Libelle = new AppliedValueFormula<string>(() => "Matériel informatique"),
                            Type = Immos.TypeTexteFormula(Immos.GetSousLignes("177700-177800").First()),
                            Taux = Immos.TauxTexteFormula(Immos.GetSousLignes("177700-177800"))
                        }
                    )
                .AddSpecialCase(
                        Chiffrier.IsMatchFormula("176900,176950,176960"),
                        new TroisColonnesImmoMethodesFormulas("IMMO_CORPORELLES_EQUIPEMENT")
                        {
                            Libelle = new AppliedValueFormula<string>(() => Immos.GetSousLignes("176900,176950,176960").First().Ligne.Libelle),
                            Type = Immos.TypeTexteFormula(Immos.GetSousLignes("176900,176950,176960").First()),
                            Taux = Immos.TauxTexteFormula(Immos.GetSousLignes("176900,176950,176960"))
                        }
                    );
            // Same rule as the other method titles: the row is shown when any Item row of Methodes
            // Corporelles evaluates to Visible.
            provider.SetRow(
                    "Main.Immobilisations corporelles.Methodes Corporelles.Titre",
                    new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Immobilisations corporelles.Methodes Corporelles", "Item")))
                );
            // Item rows for MethodesItemsCorporelles, filtered by the shared item visibility. They
            // are hooked to LignesChanged of the s175000 handler, the same selection the mapper
            // reads.
            provider.SetRow(
                    "Main.Immobilisations corporelles.Methodes Corporelles.Item",
                    _MethodesItemVisibility,
                    new Items<TroisColonnesImmoMethodesFormulas>
                    {
                        Method = MethodesItemsCorporelles.GetItems,
                        Register = handler => Immos.Handler("s175000").LignesChanged += handler,
                        Unregister = handler => Immos.Handler("s175000").LignesChanged -= handler
                    }
                );

            // Column cells read Libelle, Type and Taux from each row's item, as for the other
            // method tables.
            provider.SetCell("Main.Immobilisations corporelles.Methodes Corporelles.Item.Libelle", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Libelle)));
            provider.SetCell("Main.Immobilisations corporelles.Methodes Corporelles.Item.Type", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Type)));
            provider.SetCell("Main.Immobilisations corporelles.Methodes Corporelles.Item.Taux", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Taux)));

            // Same singular/plural lead-in rule as in Biens loues, counted over
            // MethodesItemsCorporelles.
            provider.SetCell(
                    "Main.Immobilisations corporelles.Texte.Libelle",
                    new Value<string>
                    {
                        Method = () =>
                            {
                                var msgAccounted = "Les immobilisations sont comptabilisées au coût et elles sont amorties en fonction de leur durée de vie utile respective selon les méthodes et les taux indiqués ci-dessous.";
                                var msgAccountedMethode = msgAccounted.Replace("les méthodes et les taux indiqués", "la méthode et le taux indiqué");
                                // One item with a rate text not beginning with "0" picks the
                                // singular sentence; any other count, zero included, keeps the
                                // plural one.
                                return MethodesItemsCorporelles.GetItems().Where(i => !i.Taux.Invoke().StartsWith("0")).Count() != 1
                                        ? msgAccounted
                                        : msgAccountedMethode;
                            }
                    }
                );
            // The header uses the same count as the lead-in above, so both switch to singular
            // together.
            provider.SetCell(
                    "Main.Immobilisations corporelles.Methodes Corporelles.Titre.Type",
                    new Value<string>
                    {
                        Method = () => MethodesItemsCorporelles.GetItems().Where(i => !i.Taux.Invoke().StartsWith("0")).Count() != 1
                                      ? "Méthodes" : "Méthode"
                    }
                );

            // Mapper for the lines of s840000, built like the s175000 one but with a single
            // special case. Its Type uses the first sub-line of the range that has any non-zero
            // current or comparative debit or credit. When all amounts are zero it falls back to
            // the first sub-line. Both lookups run now, during initialize, so they see the amounts
            // as they are at construction. An empty range makes the fallback First() throw.
            ItemsMapper<ILigne, TroisColonnesImmoMethodesFormulas> MethodesItemsLocation =
                new ItemsMapper<ILigne, TroisColonnesImmoMethodesFormulas>(
                        Chiffrier.GetLignesFormula("s840000"),
                        l => l.SousLignes.Where(sl => !(sl is SousLigneAcImmo))
                                .Select(
                                        sl =>
                                            new TroisColonnesImmoMethodesFormulas(sl.NoLigneUnique)
                                            {
                                                Libelle = Immos.LibelleFormula(sl),
                                                Type = Immos.TypeTexteFormula(sl),
                                                Taux = Immos.TauxTexteFormula(sl)
                                            }
                                    )
                    )
                .AddSpecialCase(
                        Chiffrier.IsMatchFormula("868500, 868600"),
                        new TroisColonnesImmoMethodesFormulas("IMMO_CORPORELLES_LOCATION_INFORMATIQUE")
                        {
                            Libelle = new AppliedValueFormula<string>(() => "Matériel informatique"),
                            Type = Immos.TypeTexteFormula(Immos.GetSousLignes("868500-868600").FirstOrDefault(sl => sl.CourantDebit != Montant.Zero || sl.CourantCredit != Montant.Zero || sl.ComparatifCredit != Montant.Zero || sl.ComparatifDebit != Montant.Zero) ?? Immos.GetSousLignes("868500-868600").First()),
                            Taux = Immos.TauxTexteFormula(Immos.GetSousLignes("868500-868600").FirstOrDefault(sl => sl.CourantDebit != Montant.Zero || sl.CourantCredit != Montant.Zero || sl.ComparatifCredit != Montant.Zero || sl.ComparatifDebit != Montant.Zero))
                        }
                    );
            // The title row shows when any Item row of Methodes Location evaluates to Visible.
            provider.SetRow(
                    "Main.Immobilisations corporelles.Methodes Location.Titre",
                    new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Immobilisations corporelles.Methodes Location", "Item")))
                );
            // Item rows for MethodesItemsLocation, filtered by the shared item visibility and
            // hooked to LignesChanged of the s840000 handler.
            provider.SetRow(
                    "Main.Immobilisations corporelles.Methodes Location.Item",
                    _MethodesItemVisibility,
                    new Items<TroisColonnesImmoMethodesFormulas>
                    {
                        Method = MethodesItemsLocation.GetItems,
                        Register = handler => Immos.Handler("s840000").LignesChanged += handler,
                        Unregister = handler => Immos.Handler("s840000").LignesChanged -= handler
                    }
                );

            // Column cells read Libelle, Type and Taux from each row's item.
            provider.SetCell("Main.Immobilisations corporelles.Methodes Location.Item.Libelle", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Libelle)));
            provider.SetCell("Main.Immobilisations corporelles.Methodes Location.Item.Type", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Type)));
            provider.SetCell("Main.Immobilisations corporelles.Methodes Location.Item.Taux", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Taux)));

            // The header is singular only when exactly one item's rate text does not begin with
            // "0"; otherwise it is plural.
            provider.SetCell(
                    "Main.Immobilisations corporelles.Methodes Location.Titre.Type",
                    new Value<string>
                    {
                        Method = () => MethodesItemsLocation.GetItems().Where(i => !i.Taux.Invoke().StartsWith("0")).Count() != 1
                                      ? "Méthodes" : "Méthode"
                    }
                );

            // Built through getMethodesItems for s185000. It maps sub-lines directly, with no line
            // expansion, no SousLigneAcImmo filter and no special cases.
            ItemsMapper<ISousLigne, TroisColonnesImmoMethodesFormulas> MethodesItemsActifs = getMethodesItems("s185000");
            // The title row shows when any Item row of Main.Actifs incorporels.Methodes evaluates
            // to Visible.
            provider.SetRow(
                    "Main.Actifs incorporels.Methodes.Titre",
                    new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Actifs incorporels.Methodes", "Item")))
                );
            // Item rows for MethodesItemsActifs, filtered by the shared item visibility and hooked
            // to LignesChanged of the s185000 handler.
            provider.SetRow(
                    "Main.Actifs incorporels.Methodes.Item",
                    _MethodesItemVisibility,
                    new Items<TroisColonnesImmoMethodesFormulas>
                    {
                        Method = MethodesItemsActifs.GetItems,
                        Register = handler => Immos.Handler("s185000").LignesChanged += handler,
                        Unregister = handler => Immos.Handler("s185000").LignesChanged -= handler
                    }
                );

            // Column cells read Libelle, Type and Taux from each row's item.
            provider.SetCell("Main.Actifs incorporels.Methodes.Item.Libelle", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Libelle)));
            provider.SetCell("Main.Actifs incorporels.Methodes.Item.Type", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Type)));
            provider.SetCell("Main.Actifs incorporels.Methodes.Item.Taux", new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Taux)));

            // Same singular/plural lead-in rule as the other sections, counted over
            // MethodesItemsActifs.
            provider.SetCell(
                    "Main.Actifs incorporels.Texte.Libelle",
                    new Value<string>
                    {
                        Method = () =>
                            {
                                var msgAccounted = "Les actifs incorporels sont comptabilisés au coût et ils sont amortis en fonction de leur durée de vie utile respective selon les méthodes et les taux indiqués ci-dessous.";
                                var msgAccountedMethode = msgAccounted.Replace("les méthodes et les taux indiqués", "la méthode et le taux indiqué");
                                // Exactly one item whose rate text does not start with "0" selects
                                // the singular sentence; any other count keeps the plural one.
                                return MethodesItemsActifs.GetItems().Where(i => !i.Taux.Invoke().StartsWith("0")).Count() != 1
                                        ? msgAccounted
                                        : msgAccountedMethode;
                            }
                    }
                );
            // The header uses the same count as the lead-in, so both agree on singular or plural.
            provider.SetCell(
                    "Main.Actifs incorporels.Methodes.Titre.Type",
                    new Value<string>
                    {
                        Method = () => MethodesItemsActifs.GetItems().Where(i => !i.Taux.Invoke().StartsWith("0")).Count() != 1
                                      ? "Méthodes" : "Méthode"
                    }
                );

            // One Sequence numbers the three Instruments financiers subsections together. Each
            // CreateItem adds an item, and each title prefixes the text the sequence gives that
            // item. The items are created in the same order as the subsection blocks below; the
            // numbering itself is decided inside Sequence and its value provider.
            var sequenceInstrFinanciers = new Sequence(new RomanSequenceValueProvider());
            {
                // Captured once for the lambdas below. The parent cell is resolved again with the
                // same arguments in each of the three blocks.
                ICell activated = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Instruments financiers.Evaluation instruments financiers", "Titre", "CheckBox");
                ICell activatedParentSection = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Instruments financiers", "Titre", "CheckBox");
                // The item is active only when both its own checkbox and the parent section
                // checkbox are true. Register attaches the handler to both boxes, so toggling
                // either one re-evaluates the item; Unregister detaches from both to mirror it.
                ISequenceItem sequence = sequenceInstrFinanciers.CreateItem(
                    () => { return activated.GetValue<bool>() && activatedParentSection.GetValue<bool>(); },
                    h => { activated.ValueChanged += h; activatedParentSection.ValueChanged += h; },
                    h => { activated.ValueChanged -= h; activatedParentSection.ValueChanged -= h; });
                // The title is rebuilt from sequence.Text. Its Register subscribes to TextChanged,
                // so the title is recomputed whenever the sequence reports a new text for this
                // item.
                provider.SetCell(
                        "Main.Instruments financiers.Evaluation instruments financiers.Titre.Titre",
                        new Value<string>
                        {
                            Method = () => string.Format("{0}) Évaluation initiale et ultérieure", sequence.Text),
                            Register = h => sequence.TextChanged += h,
                            Unregister = h => sequence.TextChanged -= h
                        }
                    );
            }
            {
                // Same pattern as the evaluation block; this creates the second item of
                // sequenceInstrFinanciers.
                ICell activated = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Instruments financiers.Depreciation", "Titre", "CheckBox");
                ICell activatedParentSection = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Instruments financiers", "Titre", "CheckBox");
                // Active only when both the Depreciation checkbox and the parent section checkbox
                // are true, with handlers attached to both.
                ISequenceItem sequence = sequenceInstrFinanciers.CreateItem(
                        () => { return activated.GetValue<bool>() && activatedParentSection.GetValue<bool>(); },
                        h => { activated.ValueChanged += h; activatedParentSection.ValueChanged += h; },
                        h => { activated.ValueChanged -= h; activatedParentSection.ValueChanged -= h; }
                        );
                // The prefix comes from this item's sequence text and refreshes on its
                // TextChanged.
                provider.SetCell(
                        "Main.Instruments financiers.Depreciation.Titre.Titre",
                        new Value<string>
                        {
                            Method = () => string.Format("{0}) Dépréciation", sequence.Text),
                            Register = h => sequence.TextChanged += h,
                            Unregister = h => sequence.TextChanged -= h
                        }
                    );
            }
            {
                // Third item of sequenceInstrFinanciers, built like the two before it.
                ICell activated = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Instruments financiers.Couts transaction", "Titre", "CheckBox");
                ICell activatedParentSection = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Instruments financiers", "Titre", "CheckBox");
                ISequenceItem sequence = sequenceInstrFinanciers.CreateItem(
                        () => { return activated.GetValue<bool>() && activatedParentSection.GetValue<bool>(); },
                        h => { activated.ValueChanged += h; activatedParentSection.ValueChanged += h; },
                        h => { activated.ValueChanged -= h; activatedParentSection.ValueChanged -= h; }
                    );
                // Same prefix pattern as the other subsection titles of this section.
                provider.SetCell(
                        "Main.Instruments financiers.Couts transaction.Titre.Titre",
                        new Value<string>
                        {
                            Method = () => string.Format("{0}) Coûts de transaction", sequence.Text),
                            Register = h => sequence.TextChanged += h,
                            Unregister = h => sequence.TextChanged -= h
                        }
                    );
            }

            // The section title shows when any row of the section whose Id ends with "Titre",
            // other than the section's own title row, has a ticked CheckBox cell.
            // FirstOrDefault(...) != null works as an any-test, and the section is fetched from
            // Etat at each evaluation. Example: with only the Depreciation box ticked,
            // Main.Instruments financiers.Depreciation.Titre passes and the title shows.
            provider.SetRow(
                "Main.Instruments financiers.Titre",
                new Visibility(
                        new AppliedVisibilityFormula(
                                r =>
                                Etat.GetSection(NoteTypes.NC_Principales_Conventions_Comptables,"Main.Instruments financiers").Rows.Where(
                                    e =>
                                        e.Id.EndsWith("Titre") && e.Id != "Main.Instruments financiers.Titre").
                                        FirstOrDefault(cl => cl.GetCell("CheckBox").GetValue<bool>()) != null
                                        ? VisibleState.Visible : VisibleState.Hidden
                            )
                    )
                );

            // All six subsection rows share one visibility that follows only the parent section
            // checkbox. This formula does not read the subsection checkboxes; those only decide
            // sequence numbering above. The cell is looked up through Etat at every evaluation.
            provider.SetRow(
                    new string[] {
                            "Main.Instruments financiers.Evaluation instruments financiers.Titre", 
                            "Main.Instruments financiers.Evaluation instruments financiers.Texte",
                            "Main.Instruments financiers.Depreciation.Titre", 
                            "Main.Instruments financiers.Depreciation.Texte", 
                            "Main.Instruments financiers.Couts transaction.Titre", 
                            "Main.Instruments financiers.Couts transaction.Texte"
                        },
                    new Visibility(
                            new AppliedVisibilityFormula(
                                    r =>
                                    Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Instruments financiers", "Titre", "CheckBox").GetValue<bool>()
                                        ? VisibleState.Visible : VisibleState.Hidden
                                )
                        )
                );

            // A second Sequence, separate from sequenceInstrFinanciers. Only the three
            // Comptabilisation depenses interne items below are added to it.
            var sequenceComptabilisationDepense = new Sequence(new RomanSequenceValueProvider());
            {
                // Captured once; the parent checkbox is resolved again with the same arguments in
                // each block.
                ICell activated = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation depenses interne.Comptabilisation charge", "Titre", "CheckBox");
                ICell activatedParentSection = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation depenses interne", "Titre", "CheckBox");
                // Active when both the subsection and parent checkboxes are true. Register and
                // Unregister act on both cells, as in the Instruments financiers blocks.
                ISequenceItem sequence = sequenceComptabilisationDepense.CreateItem(
                        () => { return activated.GetValue<bool>() && activatedParentSection.GetValue<bool>(); },
                        h => { activated.ValueChanged += h; activatedParentSection.ValueChanged += h; },
                        h => { activated.ValueChanged -= h; activatedParentSection.ValueChanged -= h; }
                    );
                // The title prefix comes from this item's sequence text and refreshes on
                // TextChanged.
                provider.SetCell(
                        "Main.Comptabilisation depenses interne.Comptabilisation charge.Titre.Titre",
                        new Value<string>
                        {
                            Method = () => string.Format("{0}) Comptabilisation en charge", sequence.Text),
                            Register = h => sequence.TextChanged += h,
                            Unregister = h => sequence.TextChanged -= h
                        }
                    );
            }
            {
                // Second item of sequenceComptabilisationDepense, built like the first.
                ICell activated = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation depenses interne.Comptabilisation bilan", "Titre", "CheckBox");
                ICell activatedParentSection = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation depenses interne", "Titre", "CheckBox");
                ISequenceItem sequence = sequenceComptabilisationDepense.CreateItem(
                        () => { return activated.GetValue<bool>() && activatedParentSection.GetValue<bool>(); },
                        h => { activated.ValueChanged += h; activatedParentSection.ValueChanged += h; },
                        h => { activated.ValueChanged -= h; activatedParentSection.ValueChanged -= h; }
                    );
                provider.SetCell(
                        "Main.Comptabilisation depenses interne.Comptabilisation bilan.Titre.Titre",
                        new Value<string>
                        {
                            Method = () => string.Format("{0}) Comptabilisation au bilan", sequence.Text),
                            Register = h => sequence.TextChanged += h,
                            Unregister = h => sequence.TextChanged -= h
                        }
                    );
            }
            {
                // Third item of sequenceComptabilisationDepense.
                ICell activated = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation depenses interne.Interets capitalises", "Titre", "CheckBox");
                ICell activatedParentSection = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation depenses interne", "Titre", "CheckBox");
                ISequenceItem sequence = sequenceComptabilisationDepense.CreateItem(
                        () => { return activated.GetValue<bool>() && activatedParentSection.GetValue<bool>(); },
                        h => { activated.ValueChanged += h; activatedParentSection.ValueChanged += h; },
                        h => { activated.ValueChanged -= h; activatedParentSection.ValueChanged -= h; }
                    );
                provider.SetCell(
                        "Main.Comptabilisation depenses interne.Interets capitalises.Titre.Titre",
                        new Value<string>
                        {
                            Method = () => string.Format("{0}) Intérêts capitalisés", sequence.Text),
                            Register = h => sequence.TextChanged += h,
                            Unregister = h => sequence.TextChanged -= h
                        }
                    );
            }
            // Same any-ticked rule as the Instruments financiers title, applied to rows ending in
            // "Titre" inside this section, other than the section's own title row.
            provider.SetRow(
                    "Main.Comptabilisation depenses interne.Titre",
                    new Visibility(
                            new AppliedVisibilityFormula(
                                    r =>
                                    Etat.GetSection(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation depenses interne").Rows.Where(
                                        e =>
                                                e.Id.EndsWith("Titre") && e.Id != "Main.Comptabilisation depenses interne.Titre").
                                            FirstOrDefault(cl => cl.GetCell("CheckBox").GetValue<bool>()) != null
                                            ? VisibleState.Visible : VisibleState.Hidden
                                )
                        )
                );
            // The six subsection rows follow only the parent section checkbox, which is read
            // through Etat at each evaluation.
            provider.SetRow(
                    new string[] {
                            "Main.Comptabilisation depenses interne.Comptabilisation charge.Titre", 
                            "Main.Comptabilisation depenses interne.Comptabilisation charge.Texte",
                            "Main.Comptabilisation depenses interne.Comptabilisation bilan.Titre", 
                            "Main.Comptabilisation depenses interne.Comptabilisation bilan.Texte", 
                            "Main.Comptabilisation depenses interne.Interets capitalises.Titre", 
                            "Main.Comptabilisation depenses interne.Interets capitalises.Texte"
                        },
                    new Visibility(
                            new AppliedVisibilityFormula(
                                    r =>
                                    Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation depenses interne", "Titre", "CheckBox").GetValue<bool>()
                                        ? VisibleState.Visible : VisibleState.Hidden
                                )
                        )
                );
            // The paragraph titles of Comptabilisation produits get no sequence numbering here.
            // Their six rows follow only the section checkbox, read at each evaluation.
            provider.SetRow(
                    new string[] {
                            "Main.Comptabilisation produits.Paragraphe 1.Titre", 
                            "Main.Comptabilisation produits.Paragraphe 1.Texte",
                            "Main.Comptabilisation produits.Paragraphe 2.Titre", 
                            "Main.Comptabilisation produits.Paragraphe 2.Texte", 
                            "Main.Comptabilisation produits.Paragraphe 3.Titre", 
                            "Main.Comptabilisation produits.Paragraphe 3.Texte"
                        },
                    new Visibility(
                            new AppliedVisibilityFormula(
                                    r =>
                                    Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation produits", "Titre", "CheckBox").GetValue<bool>()
                                        ? VisibleState.Visible : VisibleState.Hidden
                                )
                        )
                );

            {
                // Captures the title checkbox of each counted section once. The same cells appear
                // in three lists below (the count, Register and Unregister). A section added to
                // one list must be added to all three, or toggling it would not refresh the title,
                // or its handler would stay attached.
                ICell sec02 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Principes consolidation 1", "Titre", "CheckBox");
                ICell sec03 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Principes consolidation 2", "Titre", "CheckBox");
                ICell sec04 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Utilisation estimations 1", "Titre", "CheckBox");
                ICell sec05 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Tresorerie", "Titre", "CheckBox");
                ICell sec06 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Presentation etats financiers", "Titre", "CheckBox");
                ICell sec08 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation produits", "Titre", "CheckBox");
                ICell sec09 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Revenus", "Titre", "CheckBox");
                ICell sec10 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Comptabilisation contreparties", "Titre", "CheckBox");
                ICell sec11 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Placements temporaires", "Titre", "CheckBox");
                ICell sec12 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Conversion", "Titre", "CheckBox");
                ICell sec13 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Instruments financiers", "Titre", "CheckBox");
                ICell sec14 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Stocks 1", "Titre", "CheckBox");
                ICell sec15 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Stocks 2", "Titre", "CheckBox");
                ICell sec16 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Placements", "Titre", "CheckBox");
                ICell sec17 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Autre 1", "Titre", "CheckBox");
                ICell sec18 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Autre 2", "Titre", "CheckBox");
                ICell sec19 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Autre 3", "Titre", "CheckBox");
                ICell sec20 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Participation cooperative", "Titre", "CheckBox");
                ICell sec21 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Compte stabilisation", "Titre", "CheckBox");
                ICell sec22 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Materiel location", "Titre", "CheckBox");
                ICell sec23 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Biens loues", "Titre", "CheckBox");
                ICell sec24 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Immobilisations corporelles", "Titre", "CheckBox");
                ICell sec25 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Ecart acquisition", "Titre", "CheckBox");
                ICell sec26 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Quota lait", "Titre", "CheckBox");
                ICell sec28 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Actifs incorporels", "Titre", "CheckBox");
                ICell sec29 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Depreciation actifs", "Titre", "CheckBox");
                ICell sec31 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Frais developpement", "Titre", "CheckBox");
                ICell sec32 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Instruments financiers derives", "Titre", "CheckBox");
                ICell sec33 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Aide gouvernementale", "Titre", "CheckBox");
                ICell sec34 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Impots benefices 1", "Titre", "CheckBox");
                ICell sec35 = Etat.GetCell(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Impots benefices 2", "Titre", "CheckBox");

                // Main title wording: plural when more than one of these 31 section checkboxes is
                // ticked. Example: ticking Tresorerie and Stocks 1 gives i = 2 and the plural
                // title; ticking only one, or none, gives the singular.
                provider.SetCell(
                        "Main.Titre.Titre",
                        new Value<string>
                        {
                            Method = () =>
                            {
                                // Counter of ticked sections. Each check below reads the cell's
                                // current value at evaluation time.
                                var i = 0;
                                if (sec02.GetValue<bool>()) ++i;
                                if (sec03.GetValue<bool>()) ++i;
                                if (sec04.GetValue<bool>()) ++i;
                                if (sec05.GetValue<bool>()) ++i;
                                if (sec06.GetValue<bool>()) ++i;
                                if (sec08.GetValue<bool>()) ++i;
                                if (sec09.GetValue<bool>()) ++i;
                                if (sec10.GetValue<bool>()) ++i;
                                if (sec11.GetValue<bool>()) ++i;
                                if (sec12.GetValue<bool>()) ++i;
                                if (sec13.GetValue<bool>()) ++i;
                                if (sec14.GetValue<bool>()) ++i;
                                if (sec15.GetValue<bool>()) ++i;
                                if (sec16.GetValue<bool>()) ++i;
                                if (sec17.GetValue<bool>()) ++i;
                                if (sec18.GetValue<bool>()) ++i;
                                if (sec19.GetValue<bool>()) ++i;
                                if (sec20.GetValue<bool>()) ++i;
                                if (sec21.GetValue<bool>()) ++i;
                                if (sec22.GetValue<bool>()) ++i;
                                if (sec23.GetValue<bool>()) ++i;
                                if (sec24.GetValue<bool>()) ++i;
                                if (sec25.GetValue<bool>()) ++i;
                                if (sec26.GetValue<bool>()) ++i;
                                if (sec28.GetValue<bool>()) ++i;
                                if (sec29.GetValue<bool>()) ++i;
                                if (sec31.GetValue<bool>()) ++i;
                                if (sec32.GetValue<bool>()) ++i;
                                if (sec33.GetValue<bool>()) ++i;
                                if (sec34.GetValue<bool>()) ++i;
                                if (sec35.GetValue<bool>()) ++i;

                                // Because the test is i > 1, zero ticked sections still yields the
                                // singular heading rather than an empty one.
                                return i > 1 ? "PRINCIPALES MÉTHODES COMPTABLES" : "PRINCIPALE MÉTHODE COMPTABLE";
                            },
                            Register = h =>
                                       {
                                            // Subscribes h to every counted checkbox, so a change
                                            // to any of them re-evaluates the title.
                                            sec02.ValueChanged += h;
                                            sec03.ValueChanged += h;
                                            sec04.ValueChanged += h;
                                            sec05.ValueChanged += h;
                                            sec06.ValueChanged += h;
                                            sec08.ValueChanged += h;
                                            sec09.ValueChanged += h;
                                            sec10.ValueChanged += h;
                                            sec11.ValueChanged += h;
                                            sec12.ValueChanged += h;
                                            sec13.ValueChanged += h;
                                            sec14.ValueChanged += h;
                                            sec15.ValueChanged += h;
                                            sec16.ValueChanged += h;
                                            sec17.ValueChanged += h;
                                            sec18.ValueChanged += h;
                                            sec19.ValueChanged += h;
                                            sec20.ValueChanged += h;
                                            sec21.ValueChanged += h;
                                            sec22.ValueChanged += h;
                                            sec23.ValueChanged += h;
                                            sec24.ValueChanged += h;
                                            sec25.ValueChanged += h;
                                            sec26.ValueChanged += h;
                                            sec28.ValueChanged += h;
                                            sec29.ValueChanged += h;
                                            sec31.ValueChanged += h;
                                            sec32.ValueChanged += h;
                                            sec33.ValueChanged += h;
                                            sec34.ValueChanged += h;
                                            sec35.ValueChanged += h;
                                       },
                            Unregister = h =>
                                         {
                                             // Detaches h from exactly the cells subscribed above.
                                             // A cell left out here would keep invoking the
                                             // handler after unregistration.
                                             sec02.ValueChanged -= h;
                                             sec03.ValueChanged -= h;
                                             sec04.ValueChanged -= h;
                                             sec05.ValueChanged -= h;
                                             sec06.ValueChanged -= h;
                                             sec08.ValueChanged -= h;
                                             sec09.ValueChanged -= h;
                                             sec10.ValueChanged -= h;
                                             sec11.ValueChanged -= h;
                                             sec12.ValueChanged -= h;
                                             sec13.ValueChanged -= h;
                                             sec14.ValueChanged -= h;
                                             sec15.ValueChanged -= h;
                                             sec16.ValueChanged -= h;
                                             sec17.ValueChanged -= h;
                                             sec18.ValueChanged -= h;
                                             sec19.ValueChanged -= h;
                                             sec20.ValueChanged -= h;
                                             sec21.ValueChanged -= h;
                                             sec22.ValueChanged -= h;
                                             sec23.ValueChanged -= h;
                                             sec24.ValueChanged -= h;
                                             sec25.ValueChanged -= h;
                                             sec26.ValueChanged -= h;
                                             sec28.ValueChanged -= h;
                                             sec29.ValueChanged -= h;
                                             sec31.ValueChanged -= h;
                                             sec32.ValueChanged -= h;
                                             sec33.ValueChanged -= h;
                                             sec34.ValueChanged -= h;
                                             sec35.ValueChanged -= h;
                                         }
                        }
                    );
            }
        }

        /// <summary>
        /// Builds a mapper over the sub-lines that Immos matches for _selection, one item per
        /// sub-line keyed by NoLigneUnique. Each item's label, type and rate formulas come from
        /// Immos for that sub-line. The Biens loues and Actifs incorporels sections use it, and
        /// their Register hooks must name the same selection string.
        /// </summary>
        private ItemsMapper<ISousLigne, TroisColonnesImmoMethodesFormulas> getMethodesItems(string _selection)
        {
            return
                new ItemsMapper<ISousLigne, TroisColonnesImmoMethodesFormulas>(
                        Immos.GetSousLignesFormula(_selection),
                        sl =>
                            new TroisColonnesImmoMethodesFormulas(sl.NoLigneUnique)
                            {
                                Libelle = Immos.LibelleFormula(sl),
                                Type = Immos.TypeTexteFormula(sl),
                                Taux = Immos.TauxTexteFormula(sl)
                            }
                    );
        }
    }
}
