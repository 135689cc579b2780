/*
 * Pairs one formula delegate, typed by the generic argument, with register and unregister
 * delegates that subscribe a change handler. The subclasses only fix the delegate type, so a
 * formula can be built with a constructor argument or an object initializer. Register and
 * Unregister have the type that SetApplyChangedEvents, SetValueChangedHandler and
 * SetValueListChangedHandler take, and those methods skip null delegates.
 */
namespace ZENBELIO.Documents.Etats.Formules
{
    /// <summary>
    /// Method, Register and Unregister are independent and all start null; nothing here checks that
    /// a register comes with a matching unregister.
    /// </summary>
    public class Formula<T> 
    {
        public T Method { get; set; }

        public ApplyEventHandler Register { get; set; }

        public ApplyEventHandler Unregister { get; set; }
    }

    public class Value<TReturn> : Formula<AppliedValueFormula<TReturn>>
    {
        /// <summary>
        /// The parameterless constructors leave Method null for initializer syntax. The
        /// one-argument constructors set only Method, so Register and Unregister stay null until
        /// assigned.
        /// </summary>
        public Value() { }

        public Value(AppliedValueFormula<TReturn> method)
        {
            Method= method;
        }
    }

    public class Value<TReturn, TItem> : Formula<ItemValueFormula<TReturn, TItem>>
    {
        public Value() { }

        public Value(ItemValueFormula<TReturn, TItem> method)
        {
            Method = method;
        }
    }

    public class Value<TReturn, TItem1, TItem2> : Formula<DoubleItemValueFormula<TReturn, TItem1, TItem2>>
    {
        public Value() { }

        public Value(DoubleItemValueFormula<TReturn, TItem1, TItem2> method)
        {
            Method = method;
        }
    }

    /// <summary>
    /// Applicator forms take the item or items and return the formula to run, matching the
    /// applicator shapes that CellFormulas chooses between.
    /// </summary>
    public class ValueApplicator<TReturn, TItem> : Formula<ItemValueFormulaApplicator<TReturn, TItem>>
    {
        public ValueApplicator() { }

        public ValueApplicator(ItemValueFormulaApplicator<TReturn, TItem> method)
        {
            Method = method;
        }
    }

    public class ValueApplicator<TReturn, TItem1, TItem2> : Formula<DoubleItemValueFormulaApplicator<TReturn, TItem1, TItem2>>
    {
        public ValueApplicator() { }

        public ValueApplicator(DoubleItemValueFormulaApplicator<TReturn, TItem1, TItem2> method)
        {
            Method = method;
        }
    }

    /// <summary>
    /// List counterparts of Value and ValueApplicator, one class per arity.
    /// </summary>
    public class ValueList<TReturn> : Formula<AppliedValueListFormula<TReturn>>
    {
        public ValueList() { }

        public ValueList(AppliedValueListFormula<TReturn> method)
        {
            Method = method;
        }
    }

    public class ValueList<TReturn, TItem> : Formula<ItemValueListFormula<TReturn, TItem>>
    {
        public ValueList() { }

        public ValueList(ItemValueListFormula<TReturn, TItem> method)
        {
            Method = method;
        }
    }

    public class ValueList<TReturn, TItem1, TItem2> : Formula<DoubleItemValueListFormula<TReturn, TItem1, TItem2>>
    {
        public ValueList() { }

        public ValueList(DoubleItemValueListFormula<TReturn, TItem1, TItem2> method)
        {
            Method = method;
        }
    }

    public class ValueListApplicator<TReturn, TItem> : Formula<ItemValueListFormulaApplicator<TReturn, TItem>>
    {
        public ValueListApplicator() { }

        public ValueListApplicator(ItemValueListFormulaApplicator<TReturn, TItem> method)
        {
            Method = method;
        }
    }

    public class ValueListApplicator<TReturn, TItem1, TItem2> : Formula<DoubleItemValueListFormulaApplicator<TReturn, TItem1, TItem2>>
    {
        public ValueListApplicator() { }

        public ValueListApplicator(DoubleItemValueListFormulaApplicator<TReturn, TItem1, TItem2> method)
        {
            Method = method;
        }
    }

    public class Visibility : Formula<AppliedVisibilityFormula>
    {
        public Visibility() { }
        
        public Visibility(AppliedVisibilityFormula method)
        {
            Method = method;
        }
    }

    public class Visibility<TItem> : Formula<VisibilityFormula<TItem>>
    {
        public Visibility() { }
        
        public Visibility(VisibilityFormula<TItem> method)
        {
            Method = method;
        }
    }

    public class Items<TItem> : Formula<ItemsFormula<TItem>>
    {
        public Items() { }
        
        public Items(ItemsFormula<TItem> method)
        {
            Method = method;
        }
    }


    /// <summary>
    /// Activated, Titre and Diagnostic carry the delegate types held by EtatActivatedFormulas,
    /// EtatTitreFormulas and EtatDiagnosticFormulas.
    /// </summary>
    public class Activated : Formula<ActivatedFormula>
    {
        public Activated() { }

        public Activated(ActivatedFormula method)
        {
            Method = method;
        }
    }

    public class Titre : Formula<TitreFormula>
    {
        public Titre() { }

        public Titre(TitreFormula method)
        {
            Method = method;
        }
    }

    public class Diagnostic : Formula<DiagnosticFormula>
    {
        public Diagnostic() { }

        public Diagnostic(DiagnosticFormula method)
        {
            Method = method;
        }
    }
}
