/*
 * Base class for managers, offering the StartLoad, FinishLoad and WaitLoaded hooks their loading
 * calls; the bodies shown are empty, so WaitLoaded returns at once.
 */
using System.Threading;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;


namespace ZENBELIO.Core.Managers
{
	/// <summary>
	/// Classe de base pour représenter un manager
	/// </summary>
	public abstract class ManagerBase : IManagerBase
    {
        private readonly ManualResetEvent _lock = new ManualResetEvent(true);

        #region IManagerBase Members
        public void StartLoad()
        {
        }

        public void FinishLoad()
        {
        }

        protected void WaitLoaded()
        {
        }
        #endregion
    }
}
