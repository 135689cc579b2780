/*
 * Sums the current-year amounts of one worksheet section and reports whether the total is
 * positive, passing that section's change notifications on as ResultChanged. The section used
 * depends on the client's legal form, so the condition caches that form and listens to three
 * manager events: client switch, worksheet switch and constraint changes. Each of these unhooks
 * the current section, refreshes the cached form or worksheet, and then calls
 * RegisterEventsChiffrier to pick and hook the section again. ResultChanged is raised only from
 * the hooked section, never directly by a switch.
 */
using System;
using Commons;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
    /// <summary>
    /// Condition permettant de tester Si le bénéfice non réparti est positif, au sens INAC.
    /// </summary>
    public class BnrSoldeFinPositifCondition : ICondition
    {
        private IEntrepriseClient _currentEntrepriseClient;
        private IChiffrier _currentChiffrier;
        /// <summary>
        /// Legal form cached from the client. RegisterEventsChiffrier reads this field and not the
        /// client, so it must be refreshed before each re-registration.
        /// </summary>
        private EntiteJuridique _currentEntiteJuridique;
        /// <summary>
        /// Section currently hooked. It is null when no worksheet is loaded or the legal form maps
        /// to no section, and GetResult then returns false.
        /// </summary>
        private ISection _currentSection;

        private readonly IChiffrierManager _chiffrierManager;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        public BnrSoldeFinPositifCondition(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager)
        {
            if (chiffrierManager == null)
            {
                throw new ArgumentNullException("chiffrierManager");
            }
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            _chiffrierManager = chiffrierManager;
            _entrepriseClientManager = entrepriseClientManager;

            // The legal form is read before the worksheet is hooked, so at construction the
            // section is chosen with the loaded client's legal form.
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                _currentEntiteJuridique = _currentEntrepriseClient.EntiteJuridique;
            }
            if ((_currentChiffrier = _chiffrierManager.Chiffrier) != null)
            {
                RegisterEventsChiffrier(_currentChiffrier);
            }
            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
            _chiffrierManager.ContraintesChanged += ChiffrierManagerContraintesChanged;
            _chiffrierManager.ChiffrierChanged += ChiffrierManagerChiffrierChanged;
        }

        private void ChiffrierManagerContraintesChanged(object sender, EventArgs e)
        {
            // Constraint changes read the legal form again and rebuild the section hook for the
            // same worksheet. Nothing happens while no worksheet is loaded.
            if (_currentChiffrier != null)
            {
                UnregisterEventsChiffrier();
                _currentEntiteJuridique = _currentEntrepriseClient.EntiteJuridique;
                RegisterEventsChiffrier(_currentChiffrier);
            }
        }

        ~BnrSoldeFinPositifCondition()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerEntrepriseClientChanged;
            _chiffrierManager.ChiffrierChanged -= ChiffrierManagerChiffrierChanged;
        }

        /// <summary>
        /// A new worksheet is hooked with the legal form already cached; the section is
        /// reselected separately when only the client changes.
        /// </summary>
        private void ChiffrierManagerChiffrierChanged(object sender, EventArgs e)
        {
            if (_currentChiffrier != null)
            {
                UnregisterEventsChiffrier();
            }
            if ((_currentChiffrier = _chiffrierManager.Chiffrier) != null)
            {
                RegisterEventsChiffrier(_currentChiffrier);
            }
        }

        private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
        {
            // A switch to no client keeps the previous legal form and section hooked; only a
            // loaded client refreshes them.
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                _currentEntiteJuridique = _currentEntrepriseClient.EntiteJuridique;
                if (_currentChiffrier != null)
                {
                    UnregisterEventsChiffrier();
                    RegisterEventsChiffrier(_currentChiffrier);
                }
            }
        }

        private void RegisterEventsChiffrier(IChiffrier chiffrier)
        {
            // Every call reaches here with _currentSection null, either from its initial value or
            // after UnregisterEventsChiffrier. Fiducie, Succession and any form not listed
            // therefore leave no section hooked. For example, Societe_Capital_Action and OSBL both
            // pick the section keyed "330000".
            switch (_currentEntiteJuridique)
            {
                case EntiteJuridique.Particulier_En_Affaires:
                    _currentSection = chiffrier.Sections["300000"];
                    break;
                case EntiteJuridique.Societe_Nom_Collectif:
                case EntiteJuridique.Societe_Commandite:
                case EntiteJuridique.Societe_Participation:
                case EntiteJuridique.Co_Exploitation:
                    _currentSection = chiffrier.Sections["310000"];
                    break;
                case EntiteJuridique.Societe_Capital_Action:
                case EntiteJuridique.OSBL:
                    _currentSection = chiffrier.Sections["330000"];
                    break;
                case EntiteJuridique.Fiducie:
                    break;
                case EntiteJuridique.Succession:
                    _currentSection = null;
                    break;
            }
            if (_currentSection != null)
            {
                _currentSection.SectionChanged += BnrSoldeFinPositifCondition_LigneChanged;
            }
        }

        private void UnregisterEventsChiffrier()
        {
            if (_currentSection != null)
            {
                _currentSection.SectionChanged -= BnrSoldeFinPositifCondition_LigneChanged;
            }
            // Clearing the field after unhooking lets the next RegisterEventsChiffrier start with
            // no section when the legal form maps to none.
            _currentSection = null;            
        }

        private void BnrSoldeFinPositifCondition_LigneChanged(object sender, EventArgs e)
        {
            // Passes on the section's own sender and arguments rather than this condition as
            // sender.
            ResultChanged.Raise(sender, e);
        }

        public bool GetResult(Document document)
        {
            if (_currentSection != null)
            {
                // Sums the Courant amount of every line except the one numbered "337000". For
                // example, lines of 500 and -200, plus 900 on "337000", total 300 and give true. A
                // total of exactly zero gives false.
                Montant sommeSoldes = 0;
                foreach (var ligne in _currentSection.Lignes)
                {
                    // [Corpo 553] On exclut les écritures d'ajustement du BNR Cumulé de l'année précédente.
                    if (ligne.NoLigne != "337000")      
                    {
                        sommeSoldes += ligne.Courant;
                    }
                }
                return sommeSoldes > 0;
            }
            return false;
        }

        public event EventHandler ResultChanged;
    }
}
