/*
 * Builds report columns; each concrete column gets an ID made from the model ID and the column
 * item's identification, joined by a dot.
 */
using System;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;

namespace ZENBELIO.Documents.Etats.Factories
{
    /// <summary>
    /// Le builder de colonne
    /// </summary>
    public class ColumnFactory : IColumnFactory
    {
        private const string IDFormat = "{0}{1}{2}";

        private readonly IIdentifierProvider _identifierProvider;

        /// <summary>
        /// Build a column from given Arguments
        /// </summary>
        /// <param name="identifierProvider"></param>
        /// <exception cref="ArgumentNullException">Occures when one of the parameter is null</exception>
        public ColumnFactory(IIdentifierProvider identifierProvider)
        {
            if (identifierProvider == null)
                throw new ArgumentNullException("identifierProvider");

            _identifierProvider = identifierProvider;
        }

        /// <summary>
        /// Only model.ID is read from the given model; the rest comes from a new ColumnModel built
        /// on section.SectionModel. Example: model ID "C1" and an item identified as "42" give the
        /// ID "C1.42".
        /// </summary>
        public Column BuildColumn(Section section, ColumnModel model, object columnItem, ItemsFormulas formula)
        {
            return new Column(section, 
                new ColumnModel(section.SectionModel)
                {
                    ID = string.Format(IDFormat, model.ID, '.', _identifierProvider.GetIdentification(columnItem))
                }, 
                columnItem, formula);
        }

        /// <summary>
        /// Unlike BuildColumn, the model is passed through unchanged and no item-based ID is
        /// computed.
        /// </summary>
        public DynamicColumn BuildDynamicColumn(Section section, ColumnModel model, ItemsFormulas formula)
        {
            return new DynamicColumn(section, model, formula, this);
        }
    }
}
