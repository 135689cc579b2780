using System;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Conditions
{
    /// <summary>
    /// Indique si le ZENBELIO tourne sur un poste situé chez Renteza
    /// </summary>
    public class IsRentezaInterneCondition : ICondition
    {
        /// <summary>
        /// Evaluated on every call and never notified, since it depends only on the workstation's
        /// domain.
        /// </summary>
        public bool GetResult(Document document)
        {
            return Commons.SecurityUtils.IsDomainRenteza;
        }

        public event EventHandler ResultChanged;
    }
}
