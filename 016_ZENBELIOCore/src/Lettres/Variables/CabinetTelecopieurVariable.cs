/*
 * Gives the cabinet's fax number as text and raises TextChanged when it changes.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class CabinetTelecopieurVariable : CabinetVariableBase
    {
        public CabinetTelecopieurVariable(ICommonDataManager commonDataManager)
            : base(commonDataManager)
        {
        }

        protected override void RegisterEventsCabinet(Data.Entreprises.ICabinet cabinet)
        {
            cabinet.InformationContact.TelecopieurChanged += OnTextChanged;
        }

        protected override void UnregisterEventsCabinet(Data.Entreprises.ICabinet cabinet)
        {
            cabinet.InformationContact.TelecopieurChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (Cabinet == null)
            {
                return String.Empty;
            }

            // Relies on the ToString of the Telecopieur value, so its displayed format comes from
            // that type, not from this class.
            return Cabinet.InformationContact.Telecopieur.ToString();
        }
    }
}
