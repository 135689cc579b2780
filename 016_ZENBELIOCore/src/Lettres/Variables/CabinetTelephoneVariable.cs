/*
 * Gives the cabinet's telephone number as text and raises TextChanged when it changes.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class CabinetTelephoneVariable : CabinetVariableBase
    {
        public CabinetTelephoneVariable(ICommonDataManager commonDataManager) : base(commonDataManager)
        {
        }

        protected override void RegisterEventsCabinet(Data.Entreprises.ICabinet cabinet)
        {
            cabinet.InformationContact.TelephoneChanged += OnTextChanged;

        }

        protected override void UnregisterEventsCabinet(Data.Entreprises.ICabinet cabinet)
        {
            cabinet.InformationContact.TelephoneChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (Cabinet == null)
            {
                return String.Empty;
            }

            // The format of the text is whatever the Telephone value's ToString produces.
            return Cabinet.InformationContact.Telephone.ToString();
        }
    }
}
