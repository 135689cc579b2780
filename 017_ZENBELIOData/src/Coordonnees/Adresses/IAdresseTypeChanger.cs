namespace ZENBELIO.Data.Coordonnees.Adresses
{
    /// <summary>
    /// An address whose inner type (CA, US, Autre) can be changed.
    /// </summary>
    public interface IAdresseTypeChanger : IInternalTypeChanger<IAdresse>
    {
    }
}
