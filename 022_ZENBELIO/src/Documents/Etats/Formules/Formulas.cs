/*
 * Delegate types for report formulas: value, list, visibility, activation and diagnostic
 * computations, plus applicator variants that bind row and column items first and return a
 * parameterless formula to evaluate later.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats.Formules
{
    // visibilité et membres de calculs des lignes et colomnes.
    public delegate VisibleState AppliedVisibilityFormula(Row thisRow);

    /// <summary>
    /// Takes an EventHandler to attach or detach; ItemsFormulas receives a pair of these as its
    /// register and unregister callbacks.
    /// </summary>
    public delegate void ApplyEventHandler(EventHandler handler);

    public delegate object AppliedValueFormula();
    public delegate IEnumerable<object> AppliedValueListFormula();
    /// <summary>
    /// The out parameter makes it covariant: an AppliedValueFormula&lt;string&gt; can be used where
    /// an AppliedValueFormula&lt;object&gt; is expected, for reference types only.
    /// </summary>
    public delegate TReturn AppliedValueFormula<out TReturn>();
    public delegate IEnumerable<TReturn> AppliedValueListFormula<out TReturn>();

    public delegate object ItemValueFormula(object rowItem);
    public delegate object DoubleItemValueFormula(object rowItem, object columnItem);

    /// <summary>
    /// Applicators work in two steps: the call binds the item and returns a formula, and invoking
    /// that formula produces the value.
    /// </summary>
    public delegate AppliedValueFormula ItemValueFormulaApplicator(object rowItem);
    public delegate IEnumerable<object> ItemValueListFormula(object rowItem);
    public delegate AppliedValueFormula DoubleItemValueFormulaApplicator(object rowItem, object columnItem);
    public delegate IEnumerable<object> DoubleItemValueListFormula(object rowItem, object columnItem);
    public delegate AppliedValueListFormula DoubleItemValueListFormulaApplicator(object rowItem, object columnItem);
    public delegate AppliedValueFormula<TReturn> ItemValueFormulaApplicator<TReturn, in TItem>(TItem rowItem);
    public delegate AppliedValueListFormula<TReturn> ItemValueListFormulaApplicator<out TReturn, in TItem>(TItem rowItem);

    public delegate AppliedValueFormula<TReturn> DoubleItemValueFormulaApplicator<TReturn, in TItem1, in TItem2>(TItem1 rowItem, TItem2 columnItem);
    public delegate AppliedValueListFormula<TReturn> DoubleItemValueListFormulaApplicator<out TReturn, in TItem1, in TItem2>(TItem1 rowItem, TItem2 columnItem);

    public delegate TReturn ItemValueFormula<TReturn, in TItem>(TItem rowItem);
    public delegate TReturn DoubleItemValueFormula<TReturn, in TItem1, in TItem2>(TItem1 rowItem, TItem2 columnItem);
    public delegate IEnumerable<TReturn> DoubleItemValueListFormula<TReturn, in TItem1, in TItem2>(TItem1 rowItem, TItem2 columnItem);

    public delegate bool ActivatedFormula();
    public delegate string DiagnosticFormula();
}
