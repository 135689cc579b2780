/*
 * Converts the owners of an old client record into owners of the current enterprise client,
 * choosing the kind of owner by the enterprise's legal entity. Execute reads the enterprise from
 * the injected manager and sends the old client to one of three creators. Each creator resolves a
 * person through PersonneClientBuilder.TryGet, asks the enterprise's Proprietaires collection to
 * create an owner for it, and casts the result to the expected owner interface. It then copies
 * shares, NAS or functions, and turns on signature activation for document groups according to the
 * old signature flags.
 */
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Tools.Converter.Builders;
using ZENBELIO.Tools.Converter.Converters;
using System;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
    public sealed class ClientStage2 : IClientConversionStage
    {
        private readonly IEntrepriseClientManager entrepriseClientManager;

        /// <summary>
        /// Each document group below is passed whole to SetActivation, so one old signature flag
        /// turns on every document in its group.
        /// </summary>
        private readonly Document[] bilan = new Document[]
        {
            EtatTypes.Bilan,
        };

        private readonly Document[] resolutionActionnaire = new Document[]
        {
            LettreTypes.ResolutionActionnaires,
        };

        private readonly Document[] resolutionAdministrateur = new Document[]
        {
            LettreTypes.AdoptionDalteRio,
            LettreTypes.ElectionOfficiers,
        };

        private readonly Document[] missionMandat = new Document[]
        {
            LettreTypes.Mission2017,
            LettreTypes.Mission,
            LettreTypes.Affirmation,
        };

        /// <summary>
        /// The manager is required because every creator reads the enterprise client from it at
        /// call time rather than caching it here.
        /// </summary>
        public ClientStage2(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager is null)
            {
                throw new ArgumentNullException(nameof(entrepriseClientManager));
            }

            this.entrepriseClientManager = entrepriseClientManager;
        }

        public string Stage
        {
            get { return "2"; }
        }

        public void Execute(
            ConvertOptions convertOptions,
            global::Client.Client clientOld,
            Cabinet.Cabinet cabinetOld,
            global::Client.InstitutionsFinancieres.Institution[] institutionsOld,
            ChiffrierMapping chiffrierMapping,
            EtatMapping etatMapping,
            IStatusReporter? reporter)
        {
            reporter?.SetStatus("Conversion des propriétaires");

            var entreprise = this.entrepriseClientManager.EntrepriseClient;

            // Legal entities not listed in this switch fall through with no owners created and no
            // error raised.
            switch (entreprise.EntiteJuridique)
            {
                case EntiteJuridique.Particulier_En_Affaires:
                    this.CreateProprietaireUnique(clientOld);
                    break;

                case EntiteJuridique.Societe_Commandite:
                case EntiteJuridique.Societe_Nom_Collectif:
                case EntiteJuridique.Societe_Participation:
                case EntiteJuridique.Co_Exploitation:
                    this.CreateAssocies(clientOld);
                    break;

                case EntiteJuridique.Societe_Capital_Action:
                case EntiteJuridique.Fiducie:
                    this.CreateActionnaires(clientOld);
                    break;
            }
        }

        /// <summary>
        /// Old shareholders with an empty or null name are skipped, so the number of owners created
        /// can be smaller than the number of old items.
        /// </summary>
        private void CreateActionnaires(global::Client.Client clientOld)
        {
            var entreprise = this.entrepriseClientManager.EntrepriseClient;

            foreach (var actionnaireOld in clientOld.actionnaires.Items)
            {
                if (!string.IsNullOrEmpty(actionnaireOld.Nom))
                {
                    PersonneClientBuilder.TryGet(this.entrepriseClientManager, actionnaireOld.Nom, out var personne);

                    // If Proprietaires.Create returns something that is not an IActionnaire, the
                    // method returns at once, so that shareholder and all later ones in the list
                    // are not converted.
                    if (!(entreprise.Proprietaires.Create(personne) is IActionnaire actionnaire))
                    {
                        return;
                    }

                    actionnaire.Fonctions = ActionnaireFonctionConverter.ToActionnaireFonctions(actionnaireOld.Fonction);
                    actionnaire.PourcentageParts = actionnaireOld.PourcentActions;

                    // SignatureDoc1, 2, 3 and 5 map in turn to the balance sheet, shareholder
                    // resolution, director resolution and mission/mandate groups; the flags are
                    // checked independently, so one owner can be activated for several groups.
                    if (actionnaireOld.SignatureDoc1)
                    {
                        entreprise.Proprietaires.SetActivation(actionnaire, this.bilan, true);
                    }

                    if (actionnaireOld.SignatureDoc2)
                    {
                        entreprise.Proprietaires.SetActivation(actionnaire, this.resolutionActionnaire, true);
                    }

                    if (actionnaireOld.SignatureDoc3)
                    {
                        entreprise.Proprietaires.SetActivation(actionnaire, this.resolutionAdministrateur, true);
                    }

                    if (actionnaireOld.SignatureDoc5)
                    {
                        entreprise.Proprietaires.SetActivation(actionnaire, this.missionMandat, true);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as CreateActionnaires, but for partnership-type entities, and only the
        /// balance sheet and mission/mandate groups can be activated.
        /// </summary>
        private void CreateAssocies(global::Client.Client clientOld)
        {
            var entreprise = this.entrepriseClientManager.EntrepriseClient;

            foreach (var associeOld in clientOld.associes.Items)
            {
                if (!string.IsNullOrEmpty(associeOld.Nom))
                {
                    PersonneClientBuilder.TryGet(this.entrepriseClientManager, associeOld.Nom, out var personne);

                    // A failed cast to IAssocie ends the method, leaving the partners after this
                    // one unconverted.
                    if (!(entreprise.Proprietaires.Create(personne) is IAssocie associe))
                    {
                        return;
                    }

                    // Only a true ResidentQuebec flag sets the country and region; otherwise the
                    // address values already on the new owner are kept.
                    if (associeOld.ResidentQuebec)
                    {
                        associe.InformationContact.Adresse.Pays = "Canada";
                        associe.InformationContact.Adresse.Region = "QUEBEC";
                    }

                    // An NAS that fails NAS.Validate is stored as an empty string rather than
                    // copied.
                    associe.NAS = NAS.Validate(associeOld.NAS)
                        ? associeOld.NAS
                        : string.Empty;

                    associe.PourcentageParts = associeOld.PourcentParts;
                    associe.PourcentageRetraits = associeOld.PourcentRetraits;

                    if (associeOld.SignatureDoc1)
                    {
                        entreprise.Proprietaires.SetActivation(associe, this.bilan, true);
                    }

                    if (associeOld.SignatureDoc5)
                    {
                        entreprise.Proprietaires.SetActivation(associe, this.missionMandat, true);
                    }
                }
            }
        }

        /// <summary>
        /// A sole proprietor is built from the separate last-name and first-name fields of the old
        /// identification, not from a single name like the other creators.
        /// </summary>
        private void CreateProprietaireUnique(global::Client.Client clientOld)
        {
            var entreprise = this.entrepriseClientManager.EntrepriseClient;

            PersonneClientBuilder.TryGet(
                this.entrepriseClientManager,
                clientOld.identification.NomProprietaire,
                clientOld.identification.PrenomProprietaire,
                out var personne);

            // When Create does not return an IProprietaireUnique, nothing is set and no error is
            // raised; the NAS comes from the old Agrico numbers and is emptied if invalid.
            if (entreprise.Proprietaires.Create(personne) is IProprietaireUnique associe)
            {
                associe.NAS = NAS.Validate(clientOld.numeros.Agrico.NAS)
                    ? clientOld.numeros.Agrico.NAS
                    : string.Empty;
            }
        }
    }
}
