using System.Windows.Forms;

using ZENBELIO.Data.Validators;

namespace ZENBELIO.Controls.Validation
{
    /// <summary>
    /// Interface regroupant les comportement de validation d'un controle.
    /// </summary>
    public interface IValidableControl
    {
        /// <summary>
        /// Indique si le controle est validé et donc "prêt" à être sauvegardé.
        /// <para>Un controle est considéré valide s'il n'a aucune erreur de validation dans son <see cref="ErrorProvider"/>.</para>
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Composant graphique permettant d'afficher des message d'erreurs à l'utilisateur.
        /// </summary>
        ErrorProvider ErrorProvider { get; }

        /// <summary>
        /// Table associant un validateur a un controle.
        /// </summary>
        FieldControlMapping FieldControlMapping { get; set; }

        /// <summary>
        /// Lance la validation de l'ensemble des contôles de ce controle.
        /// </summary>
        void ValidateData();

        /// <summary>
        /// Valide les changements.
        /// </summary>
        void CommitChanges();

        /// <summary>
        /// Annule les changements et remet les champs des formulaire dans l'état de l'objet courant.
        /// </summary>
        void Rollback();
    }

    /// <summary>
    /// Controle permettant la validation de données.
    /// </summary>
    public interface IValidableControl<T> : IValidableControl
    {
        /// <summary>
        /// Validateur du controle.
        /// </summary>
        IValidator<T> Validator { get; }
    }
}
