using System.Linq;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats
{
    /// <summary>
    /// The short call forms the formula providers use: a formula delegate given directly, with or
    /// without its change-handler pair, in place of the Value/Items holder FormulasProvider takes.
    /// </summary>
    public static class FormulasProviderExtensions
    {
        public static IFormulasProvider SetCell<TReturn>(this IFormulasProvider provider, string cellId, AppliedValueFormula<TReturn> formula) =>
            provider.SetCell(cellId, new Value<TReturn>(formula));

        public static IFormulasProvider SetCell<TReturn>(this IFormulasProvider provider, string cellId, AppliedValueFormula<TReturn> formula, ApplyEventHandler register, ApplyEventHandler unregister) =>
            provider.SetCell(cellId, new Value<TReturn> { Method = formula, Register = register, Unregister = unregister });

        /// <summary>
        /// A formula of the row item; in a row without items the item is null.
        /// </summary>
        public static IFormulasProvider SetCell<TReturn>(this IFormulasProvider provider, string cellId, ItemValueFormula<TReturn, object> formula) =>
            provider.SetCell(cellId, new Value<TReturn, object>(formula));

        public static IFormulasProvider SetCell<TReturn, TItem>(this IFormulasProvider provider, string cellId, ItemValueFormula<TReturn, TItem> formula) =>
            provider.SetCell(cellId, new Value<TReturn, TItem>(formula));

        public static IFormulasProvider SetRow<TItem>(this IFormulasProvider provider, string rowId, ItemsFormula<TItem> formula) =>
            provider.SetRow(rowId, new Items<TItem>(formula));

        public static IFormulasProvider SetRow<TItem>(this IFormulasProvider provider, string rowId, ItemsFormula<TItem> formula, ApplyEventHandler register, ApplyEventHandler unregister) =>
            provider.SetRow(rowId, new Items<TItem> { Method = formula, Register = register, Unregister = unregister });

        /// <summary>
        /// Items given as a function of a parent item; a top-level row has none, so it gets null.
        /// </summary>
        public static IFormulasProvider SetRow<TItem>(this IFormulasProvider provider, string rowId, ItemValueListFormula<TItem, object> formula) =>
            provider.SetRow(rowId, new Items<TItem>(() => formula(null)));

        /// <summary>
        /// An item formula that hands back the cell's formula for the item (the applicator form
        /// of the ChiffrierFormulas *Formula(sousLigne) methods).
        /// </summary>
        public static IFormulasProvider SetCell<TReturn, TItem>(this IFormulasProvider provider, string cellId, ItemValueFormulaApplicator<TReturn, TItem> formula) =>
            ((FormulasProvider)provider).SetCell(cellId, new ValueApplicator<TReturn, TItem>(formula));

        /// <summary>
        /// Applicator cells along a chain of calls, which hands back the IFormulasProvider view of
        /// the FormulasProvider.
        /// </summary>
        public static IFormulasProvider SetCell<TReturn, TItem>(this IFormulasProvider provider, string cellId, ValueApplicator<TReturn, TItem> formula) =>
            ((FormulasProvider)provider).SetCell(cellId, formula);

        public static IFormulasProvider SetRow(this IFormulasProvider provider, string rowId, AppliedVisibilityFormula formula) =>
            provider.SetRow(rowId, new Visibility(formula));

        /// <summary>
        /// The visibility of an item row, with its items or with items set apart.
        /// </summary>
        public static IFormulasProvider SetRow<TItem>(this IFormulasProvider provider, string rowId, Visibility<TItem> visibilityFormula, Items<TItem> itemsFormula = null) =>
            ((FormulasProvider)provider).SetRow(rowId, visibilityFormula, itemsFormula);

        /// <summary>
        /// A statement activated by a formula with its change-handler pair, its title set by its
        /// template.
        /// </summary>
        public static IFormulasProvider SetEtat(this IFormulasProvider provider, ActivatedFormula activated, ApplyEventHandler register, ApplyEventHandler unregister) =>
            provider.SetEtat(new Activated { Method = activated, Register = register, Unregister = unregister }, null);

        /// <summary>
        /// A statement whose title is set by its template.
        /// </summary>
        public static IFormulasProvider SetEtat(this IFormulasProvider provider, Activated activatedFormula) =>
            provider.SetEtat(activatedFormula, null);
    }
}
