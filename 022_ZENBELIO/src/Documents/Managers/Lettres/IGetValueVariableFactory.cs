namespace ZENBELIO.Documents.Managers.Lettres
{
    /// <summary>
    /// Cette interface permet de définir un contrôleur de demande de récupération de valeur
    /// </summary>
    public interface IGetValueVariableFactory
    {
        /// <summary>
        /// Builds a letter variable from a parameter string; the format of that string depends on
        /// the implementation.
        /// </summary>
        Data.Managers.Lettres.IVariable BuildGetValue(string @params);
    }
}
