using System;

namespace ZENBELIO.Documents.Etats.Formules
{
    /// <summary>
    /// Fluent contract that ties report cells, rows, columns and the report itself to formulas;
    /// every Set method returns a provider so calls can be chained.
    /// </summary>
    public interface IFormulasProvider
    {
        /// <summary>
        /// Cell formulas registered through the SetCell overloads.
        /// </summary>
        Cells Cells { get; }
        /// <summary>
        /// Row formulas registered through the SetRow overloads.
        /// </summary>
        Items Rows { get; }
        /// <summary>
        /// Column formulas registered through the SetColumn overloads.
        /// </summary>
        Items Columns { get; }

        /// <summary>
        /// Activation formula given to SetEtat.
        /// </summary>
        EtatActivatedFormulas EtatActivatedFormulas { get; }
        /// <summary>
        /// Title formula given to SetEtat; the property name is singular while its type is plural.
        /// </summary>
        EtatTitreFormulas EtatTitreFormula { get; }

        /// <summary>
        /// Diagnostic formulas for the report; none of the Set methods shown here fill them.
        /// </summary>
        EtatDiagnosticFormulas EtatDiagnosticFormulas { get; }

        /// <summary>
        /// Associe une cellule à une formule pour créer la valeur
        /// </summary>
        /// <typeparam name="TReturn">Type de la valeur de retour</typeparam>
        /// <typeparam name="TItem1">Type de l'item qui servira à créer la valeur</typeparam>
        /// <typeparam name="TItem2">Type de l'item qui servira à recréer la valeur</typeparam>
        /// <param name="cellId">Identifiant de la cellule</param>
        /// <param name="formula">Applicateur de formule de recupération et d'application de valeurs</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetCell<TReturn, TItem1, TItem2>(string cellId, Value<TReturn, TItem1, TItem2> formula);

        /// <summary>
        /// Associe une cellule à une formule pour créer la valeur
        /// </summary>
        /// <typeparam name="TReturn">Type de la valeur de retour</typeparam>
        /// <typeparam name="TItem">Type de l'item qui servira à créer la valeur</typeparam>
        /// <param name="cellId">Identifiant de la cellule</param>
        /// <param name="formula">Applicateur de formule de recupération et d'application de valeurs</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetCell<TReturn, TItem>(string cellId, Value<TReturn, TItem> formula);

        /// <summary>
        /// Associe une cellule à une formule pour créer la valeur
        /// </summary>
        /// <typeparam name="TReturn">Type de la valeur de retour</typeparam>
        /// <param name="cellId">Identifiant de la cellule</param>
        /// <param name="formula">Applicateur de formule de recupération et d'application de valeurs</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetCell<TReturn>(string cellId, Value<TReturn> formula);

        /// <summary>
        /// Associe une ligne à une formule pour créer les items de la ligne
        /// </summary>
        /// <typeparam name="TItem">Type d'item de la ligne</typeparam>
        /// <param name="rowId">Identifiant de la ligne</param>
        /// <param name="visibilityFormula">Formule de visibilité de la ligne</param>
        /// <param name="itemsFormula">Formule de récupération de la liste d'items de la ligne</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetRow<TItem>(string rowId, Visibility visibilityFormula, Items<TItem> itemsFormula);

        /// <summary>
        /// Associe une ligne à une formule pour créer les items de la ligne
        /// </summary>
        /// <typeparam name="TItem">Type d'item de la ligne</typeparam>
        /// <param name="rowId">Identifiant de la ligne</param>
        /// <param name="formula">Formule de récupération de la liste d'items de la ligne</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetRow<TItem>(string rowId, Items<TItem> formula);

        /// <summary>
        /// Associe une ligne à une formule de visibilité de la ligne
        /// </summary>
        /// <param name="rowId">Identifiant de la ligne</param>
        /// <param name="formula">Formule de visibilité de la ligne</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetRow(string rowId, Visibility formula);

        /// <summary>
        /// Associe une colonne à une formule pour créer les items de la colonne
        /// </summary>
        /// <typeparam name="TItem">Type d'item de la Colonne</typeparam>
        /// <param name="columnId">Identifiant de la Colonne</param>
        /// <param name="visibilityFormula">Formule de visibilité de la Colonne</param>
        /// <param name="itemsFormula">Formule de récupération de la liste d'items de la Colonne</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetColumn<TItem>(string columnId, Visibility visibilityFormula, Items<TItem> itemsFormula);

        /// <summary>
        /// Associe une colonne à une formule pour créer les items de la colonne
        /// </summary>
        /// <typeparam name="TItem">Type d'item de la Colonne</typeparam>
        /// <param name="columnId">Identifiant de la Colonne</param>
        /// <param name="formula">Formule de récupération de la liste d'items de la Colonne</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetColumn<TItem>(string columnId, Items<TItem> formula);

        /// <summary>
        /// Associe une colonne à une formule de visibilité de la colonne
        /// </summary>
        /// <param name="columnId">Identifiant de la Colonne</param>
        /// <param name="formula">Formule de visibilité de la Colonne</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetColumn(string columnId, Visibility formula);

        /// <summary>
        /// Définit les formules d'état
        /// </summary>
        /// <param name="activatedFormula">Formule d'activation de l'état</param>
        /// <param name="titreFormula">Formule du titre de l'état</param>
        /// <returns>Un fournisseur de formules</returns>
        IFormulasProvider SetEtat(Activated activatedFormula, Titre titreFormula);
    }
}
