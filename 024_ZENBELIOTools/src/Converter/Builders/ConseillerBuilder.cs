/*
 * Returns the institution's adviser whose name matches the old record in either order, or creates
 * one from that record. A new adviser's name is split by PersonneClientBuilder.FillName, and its
 * fax always comes from the institution. Its phone also comes from the institution when the old
 * phone equals the institution's. Otherwise the old phone is parsed, and a failed parse logs a
 * warning that carries a setter for a later replacement value.
 */
using System;
using System.Linq;

using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Tools.Converter.Converters;

namespace ZENBELIO.Tools.Converter.Builders
{
    public static class ConseillerBuilder
    {
        #region Fields

        private static readonly string[] _SPLIT_CHARS = new string[] { ", ", " " };

        #endregion

        #region Methods

        public static IConseillerFinancier GetConseiller(IInstitutionFinanciere _Institution, Client.InstitutionsFinancieres.Conseiller _conseillerOld)
        {
            // Matching is exact and case-sensitive against both formatted names. It runs before
            // the empty-name check, so an unnamed record can still reuse an adviser whose
            // formatted name is empty.
            if (_Institution.Conseillers.Any(i => i.NomPrenom == _conseillerOld.Name || i.PrenomNom == _conseillerOld.Name))
            {
                return _Institution.Conseillers.First(i => i.NomPrenom == _conseillerOld.Name || i.PrenomNom == _conseillerOld.Name);
            }

            if (string.IsNullOrEmpty(_conseillerOld.Name))
            {
                return null;
            }

            IConseillerFinancier _conseiller = _Institution.Conseillers.Create();
            // The name must be set before the warning below, because the warning title uses
            // PrenomNom.
            PersonneClientBuilder.FillName(_conseiller, _conseillerOld.Name);

            if (_conseillerOld.Telephone == _Institution.InformationContact.Telephone)
            {
                _conseiller.UtiliserContactInstitutionFinanciere = true;
                _conseiller.InformationContact.Telephone = _Institution.InformationContact.Telephone;
                _conseiller.InformationContact.Telecopieur = _Institution.InformationContact.Telecopieur;
            }
            else
            {
                _conseiller.UtiliserContactInstitutionFinanciere = false;

                Data.Types.Telephone telephone;
                if (!OldTelephoneConverter.TryParse(_conseillerOld.Telephone, out telephone))
                {
                    EventLog.GetInstance().Add(
                        new EventLogEntry(_conseiller.PrenomNom + " - Téléphone",
                                          EventType.Warning,
                                          string.Format("{0} n'est pas un numéro de téléphone valide.", _conseillerOld.Telephone),
                                          typeof(Data.Types.Telephone),
                                          tel => _conseiller.InformationContact.Telephone = (Data.Types.Telephone)tel));
                }
                // This is assigned even when parsing fails, so the phone keeps whatever TryParse
                // left in its out value unless the logged setter later replaces it.
                _conseiller.InformationContact.Telephone = telephone;
                _conseiller.InformationContact.Telecopieur = _Institution.InformationContact.Telecopieur;
            }

            // The extension is copied in both branches, whichever phone was chosen.
            _conseiller.InformationContact.TelephonePoste = _conseillerOld.Poste;

            return _conseiller;
        }

        #endregion
    }
}
