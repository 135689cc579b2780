/*
 * Declares the contract shared by the validators: validation into an error list, IsValid, access
 * to the work model, Commit and Rollback, and Validating and Validated events, with a generic form
 * that types the work model.
 */
namespace ZENBELIO.Data.Validators
{
    public interface IValidator
    {
        bool IsValid { get; }

        ErrorList Validate();
        void Validate(ErrorList _errorlist);
        bool TryCast(string _fieldname, bool _success);
        object GetWorkModel();
        void Rollback();
        void Commit();
        event ValidatingEventHandler Validating;
        event ValidatedEventHandler Validated;
    }

    public interface IValidator<T> : IValidator
    {
        T WorkModel { get; }
    }

    public delegate void ValidatingEventHandler(object sender, CancelValidatingEventArgs e);

    public delegate void ValidatedEventHandler(object sender, ValidatedEventArgs e);
}
