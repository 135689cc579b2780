/*
 * Declares registration, per object type TObject, of a single selector, a multiple selector or a
 * modifier control type, each with an optional display name. The constraints tie each kind of
 * registration to ObjectSelector, ObjectSelectorMultiple or ObjectModifier.
 */
namespace Commons.FormManagement.ObjectManipulation
{
    public interface IConfigurableObjectManipulatorManager
    {
        void AddSelectorSingle<TObject, TSelector>()
            where TSelector : ObjectSelector;

        void AddSelectorSingle<TObject, TSelector>(string displayName)
            where TSelector : ObjectSelector;

        void AddSelectorMultiple<TObject, TSelector>()
            where TSelector : ObjectSelectorMultiple;

        void AddSelectorMultiple<TObject, TSelector>(string displayName)
            where TSelector : ObjectSelectorMultiple;

        void AddModifier<TObject, TModifier>()
            where TModifier : ObjectModifier;

        void AddModifier<TObject, TModifier>(string displayName)
            where TModifier : ObjectModifier;
    }
}
