/*
 * Gives the cabinet's address as its two address lines joined by a single space and follows
 * changes to either line.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class CabinetAdresseVariable : CabinetVariableBase
    {
        public CabinetAdresseVariable(ICommonDataManager commonDataManager)
            : base(commonDataManager)
        {
        }

        /// <summary>
        /// Both line events are attached because the text combines both lines.
        /// </summary>
        protected override void RegisterEventsCabinet(Data.Entreprises.ICabinet cabinet)
        {
            cabinet.InformationContact.Adresse.AdresseLigne1Changed += OnTextChanged;
            cabinet.InformationContact.Adresse.AdresseLigne2Changed += OnTextChanged;
        }

        protected override void UnregisterEventsCabinet(Data.Entreprises.ICabinet cabinet)
        {
            cabinet.InformationContact.Adresse.AdresseLigne1Changed -= OnTextChanged;
            cabinet.InformationContact.Adresse.AdresseLigne2Changed -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (Cabinet == null)
            {
                return String.Empty;
            }

            return Cabinet.InformationContact.Adresse.AdresseLigne1 + " " + Cabinet.InformationContact.Adresse.AdresseLigne2;
        }
    }
}
