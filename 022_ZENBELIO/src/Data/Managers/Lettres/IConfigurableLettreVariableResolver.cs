/*
 * Registration contract that adds named variables, conditions, modificators and counters; what
 * happens on a repeated name is up to the implementation.
 */
namespace ZENBELIO.Data.Managers.Lettres
{
    public interface IConfigurableLettreVariableResolver
    {
        void AddVariable(string name, IVariable variable);
        void AddCondition(string name, ICondition condition);
        void AddModificator(string name, IModificator modificator);
        void AddCounter(string name, ICounter counter);
    }
}
