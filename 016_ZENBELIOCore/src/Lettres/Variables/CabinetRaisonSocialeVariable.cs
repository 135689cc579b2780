/*
 * Gives the cabinet's registered business name and raises TextChanged when that name changes.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class CabinetRaisonSocialeVariable : CabinetVariableBase
    {
        public CabinetRaisonSocialeVariable(ICommonDataManager commonDataManager) : base(commonDataManager)
        {
        }

        protected override void RegisterEventsCabinet(Data.Entreprises.ICabinet cabinet)
        {
            cabinet.RaisonSocialeChanged += OnTextChanged;
        }

        protected override void UnregisterEventsCabinet(Data.Entreprises.ICabinet cabinet)
        {
            cabinet.RaisonSocialeChanged -= OnTextChanged;
        }

        /// <summary>
        /// Returns the empty string when the base holds no cabinet; otherwise RaisonSociale is
        /// returned as stored.
        /// </summary>
        public override string GetText(Document document)
        {
            if (Cabinet == null)
            {
                return String.Empty;
            }

            return Cabinet.RaisonSociale;
        }
    }
}
