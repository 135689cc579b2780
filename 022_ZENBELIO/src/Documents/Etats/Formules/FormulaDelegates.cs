/*
 * Declares the delegate types through which report formulas are passed around. They cover row
 * visibility, a handler hand-off, values and value lists that are either already applied or
 * computed from a row item and a column item, and activation and diagnostic tests.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats.Formules
{
    // The delegates of Formulas.cs that no one-delegate file holds (Formulas.cs stays out of the
    // build because it repeats the six delegates of the ItemValue* files).

    public delegate VisibleState AppliedVisibilityFormula(Row thisRow);

    public delegate void ApplyEventHandler(EventHandler handler);

    public delegate object AppliedValueFormula();
    public delegate IEnumerable<object> AppliedValueListFormula();
    /// <summary>
    /// The out modifier lets a formula with a derived return type stand where a base one is
    /// expected, for example AppliedValueFormula&lt;string&gt; as
    /// AppliedValueFormula&lt;object&gt;.
    /// </summary>
    public delegate TReturn AppliedValueFormula<out TReturn>();
    public delegate IEnumerable<TReturn> AppliedValueListFormula<out TReturn>();

    public delegate object DoubleItemValueFormula(object rowItem, object columnItem);
    /// <summary>
    /// The applicator variants take both items and return a parameterless formula bound to them,
    /// which is evaluated later rather than at once.
    /// </summary>
    public delegate AppliedValueFormula DoubleItemValueFormulaApplicator(object rowItem, object columnItem);
    public delegate IEnumerable<object> DoubleItemValueListFormula(object rowItem, object columnItem);
    public delegate AppliedValueListFormula DoubleItemValueListFormulaApplicator(object rowItem, object columnItem);

    public delegate AppliedValueFormula<TReturn> DoubleItemValueFormulaApplicator<TReturn, in TItem1, in TItem2>(TItem1 rowItem, TItem2 columnItem);
    public delegate AppliedValueListFormula<TReturn> DoubleItemValueListFormulaApplicator<out TReturn, in TItem1, in TItem2>(TItem1 rowItem, TItem2 columnItem);

    public delegate TReturn DoubleItemValueFormula<TReturn, in TItem1, in TItem2>(TItem1 rowItem, TItem2 columnItem);
    public delegate IEnumerable<TReturn> DoubleItemValueListFormula<TReturn, in TItem1, in TItem2>(TItem1 rowItem, TItem2 columnItem);

    public delegate bool ActivatedFormula();
    public delegate string DiagnosticFormula();
}
