/*
 * Supplies the active-year provider's next year as letter text and raises no change notification
 * of its own.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class AnneeSuivanteLogicielVariable : IVariable
    {
        private readonly IActiveYearProvider _activeYearProvider;

        public AnneeSuivanteLogicielVariable(IActiveYearProvider activeYearProvider)
        {
            if (activeYearProvider == null)
                throw new ArgumentNullException("activeYearProvider");

            _activeYearProvider = activeYearProvider;
        }

        /// <summary>
        /// Ignores the document and reads NextYear from the provider on each call, so the value is
        /// never cached here.
        /// </summary>
        public string GetText(Document document)
        {
            return _activeYearProvider.NextYear;
        }

        public event EventHandler TextChanged;
    }
}
