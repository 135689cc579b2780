/*
 * Returns the firm's financial institution whose business name equals the old record's name, or
 * creates one with its phone, fax and advisers. Each number is parsed from the old format. A
 * failed parse logs a warning that carries a setter for a later replacement value, and the parse
 * result is assigned anyway.
 */
using System;
using System.Linq;

using ZENBELIO.Data.Entreprises;
using ZENBELIO.Tools.Converter.Converters;

namespace ZENBELIO.Tools.Converter.Builders
{
    public static class InstitutionFinanciereBuilder
    {
        #region Methods

        public static IInstitutionFinanciere GetInstitution(ICabinet cabinet, Client.InstitutionsFinancieres.Institution institutionOld)
        {
            // The lookup is exact and case-sensitive, and it runs before the empty-name check. An
            // unnamed record can therefore reuse an institution whose business name is empty.
            if (cabinet.InstitutionsFinancieres.Any(i => i.RaisonSociale == institutionOld.Name))
            {
                return cabinet.InstitutionsFinancieres.First(i => i.RaisonSociale == institutionOld.Name);
            }

            if (string.IsNullOrEmpty(institutionOld.Name))
            {
                return null;
            }

            IInstitutionFinanciere institution = cabinet.InstitutionsFinancieres.Create();

            institution.RaisonSociale = institutionOld.Name;

            Data.Types.Telephone telephone;

            if (!OldTelephoneConverter.TryParse(institutionOld.Telephone, out telephone))
            {
                EventLog.GetInstance().Add(
                    new EventLogEntry(institution.RaisonSociale + " - Téléphone",
                                      EventType.Warning,
                                      string.Format("{0} n'est pas un numéro de téléphone valide.", institutionOld.Telephone),
                                      typeof(Data.Types.Telephone),
                                      tel => institution.InformationContact.Telephone = (Data.Types.Telephone)tel));
            }
            // This is assigned even after a failed parse, so the field holds TryParse's out value
            // until the logged setter runs.
            institution.InformationContact.Telephone = telephone;
            Data.Types.Telephone telecopieur;
            if (!OldTelephoneConverter.TryParse(institutionOld.Telecopieur, out telecopieur))
            {
                EventLog.GetInstance().Add(
                    new EventLogEntry(institution.RaisonSociale + " - Télécopieur",
                                      EventType.Warning,
                                      string.Format("{0} n'est pas un numéro de téléphone valide.", institutionOld.Telecopieur),
                                      typeof(Data.Types.Telephone),
                                      tel => institution.InformationContact.Telecopieur = (Data.Types.Telephone)tel));
            }
            institution.InformationContact.Telecopieur = telecopieur;

            // Advisers must be built after the phone and fax are set, because GetConseiller
            // compares each adviser's phone with the institution's and copies the institution's
            // fax. The returned advisers are not kept here.
            foreach (Client.InstitutionsFinancieres.Conseiller conseillerOld in institutionOld.Conseillers)
            {
                ConseillerBuilder.GetConseiller(institution, conseillerOld);
            }

            return institution;
        }

        #endregion
    }
}
