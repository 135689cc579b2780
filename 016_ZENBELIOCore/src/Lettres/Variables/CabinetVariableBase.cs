/*
 * Base for the variables that read the cabinet: it fetches the cabinet once and asks each subclass
 * to attach its own change events.
 */
using System;
using Commons;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
    public abstract class CabinetVariableBase : IVariable
    {
        /// <summary>
        /// Captured once at construction and never replaced, so a later change of the manager's
        /// Cabinet is not followed.
        /// </summary>
        private readonly ICabinet _currentCabinet;

        protected CabinetVariableBase(ICommonDataManager commonDataManager)
        {
            if (commonDataManager == null)
                throw new ArgumentNullException("commonDataManager");

            _currentCabinet = commonDataManager.Cabinet;
            // Runs before the derived constructor's body, so overrides must rely only on the
            // argument passed in.
            RegisterEventsCabinet(_currentCabinet);
        }

        protected abstract void RegisterEventsCabinet(ICabinet cabinet);
        protected abstract void UnregisterEventsCabinet(ICabinet cabinet);

        public ICabinet Cabinet
        {
            get { return _currentCabinet; }
        }

        /// <summary>
        /// Forwards the original sender and arguments unchanged, letting subclasses attach this
        /// method straight to data events.
        /// </summary>
        protected virtual void OnTextChanged(object sender, EventArgs e)
        {
            TextChanged.Raise(sender, e);
        }

        public event EventHandler TextChanged;

        public abstract string GetText(Document document);
    }
}
