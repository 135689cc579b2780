/*
 * Copies a legacy client's identification record, contacts, responsible accountants, agricultural
 * and government numbers, legal form, fiscal periods and mandate settings onto the enterprise
 * client held by the injected manager. Execute reads only from clientOld and writes straight into
 * that one shared EntrepriseClient, so any later stage that fills other parts of the same object
 * sees these values. Values that fail to parse (email, phones, dates) are still assigned, and each
 * failure also adds a warning to the EventLog singleton with a setter lambda for the same
 * property. The accountant lookups go through the common data manager rather than the client
 * manager.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Tools.Converter.Builders;
using ZENBELIO.Tools.Converter.Converters;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
    public sealed class ClientStage1 : IClientConversionStage
    {
        /// <summary>
        /// Supplies the EntrepriseClient being filled, and is passed to PersonneClientBuilder to
        /// resolve the contact person.
        /// </summary>
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        /// <summary>
        /// Passed to ComptableBuilder to resolve the file's responsible and signing accountants by
        /// name.
        /// </summary>
        private readonly ICommonDataManager _commonDataManager;

        /// <summary>
        /// Both dependencies are required; a null argument throws ArgumentNullException before
        /// either field is set.
        /// </summary>
        public ClientStage1(IEntrepriseClientManager entrepriseClientManager, ICommonDataManager commonDataManager)
        {
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");
            if (commonDataManager == null)
                throw new ArgumentNullException("commonDataManager");

            _entrepriseClientManager = entrepriseClientManager;
            _commonDataManager = commonDataManager;
        }

        /// <summary>
        /// Identifier of this step among the client conversion stages.
        /// </summary>
        public string Stage
        {
            get { return "1"; }
        }

        /// <summary>
        /// Only clientOld and reporter are read here; the options, cabinet, institutions and
        /// mappings are accepted to match the shared stage signature. Reporter may be null, in
        /// which case no status is shown.
        /// </summary>
        public void Execute(
            ConvertOptions convertOptions,
            global::Client.Client clientOld,
            Cabinet.Cabinet cabinetOld,
            global::Client.InstitutionsFinancieres.Institution[] institutionsOld,
            ChiffrierMapping chiffrierMapping,
            EtatMapping etatMapping,
            IStatusReporter reporter)
        {
            if (reporter != null)
                reporter.SetStatus("Conversion de l'identification du client");

            // Every assignment below targets this one instance, so it must already exist on the
            // manager when the stage runs.
            IEntrepriseClient entrepriseClient = _entrepriseClientManager.EntrepriseClient;
            entrepriseClient.IDDossier = clientOld.identification.IdDossier;
            entrepriseClient.RaisonSociale = clientOld.identification.NomEntreprise;
            // A null address becomes an empty string, as do the city and the federal and
            // provincial numbers below, so these text fields never receive null from the legacy
            // record.
            entrepriseClient.InformationContact.Adresse.AdresseLigne1 = clientOld.identification.Adresse ?? string.Empty;
            // The country is fixed rather than read from the legacy record.
            entrepriseClient.InformationContact.Adresse.Pays = "Canada";
            // Starts from the value cast from an empty string, so that if the legacy postal code
            // fails validation the address keeps that value instead of the rejected text.
            Data.Types.CodePostalCanadien postalCode = (Data.Types.CodePostalCanadien)string.Empty;
            try
            {
                // The explicit cast checks the legacy text and throws
                // Data.Types.ValidationException when it is not accepted as a Canadian postal
                // code; that exception is swallowed without any log entry.
                postalCode = (Data.Types.CodePostalCanadien)clientOld.identification.CodePostal;
            }
            catch (Data.Types.ValidationException) { }
            // Cast back to string for storage, whether the value came from the legacy field or
            // from the empty fallback.
            entrepriseClient.InformationContact.Adresse.CodePostal = (string)postalCode;
            // The legacy province is mapped through ProvinceConverter and stored as the enum
            // value's text.
            entrepriseClient.InformationContact.Adresse.Region = ProvinceConverter.ToProvince(clientOld.identification.Province).ToString();
            entrepriseClient.InformationContact.Adresse.Ville = clientOld.identification.Ville ?? string.Empty;

            Data.Types.Email email;
            // On a failed parse a warning naming the rejected value is logged, carrying the Email
            // type and a lambda that sets this same contact property.
            if (!OldEmailConverter.TryParse(clientOld.identification.Courriel, out email))
                EventLog.GetInstance().Add(new EventLogEntry("Entreprise - Courriel", EventType.Warning, string.Format("{0} n'est pas un courriel valide.", clientOld.identification.Courriel), typeof(Data.Types.Email), e => entrepriseClient.InformationContact.Email = (Data.Types.Email)e));
            // Assigned unconditionally, so after a failed parse the property receives whatever
            // TryParse left in the out variable.
            entrepriseClient.InformationContact.Email = email;


            Data.Types.Telephone telephone;
            // Telephone and fax follow the same parse, warn, then assign pattern as the email
            // above.
            if (!OldTelephoneConverter.TryParse(clientOld.identification.Telephone, out telephone))
                EventLog.GetInstance().Add(new EventLogEntry("Entreprise - Téléphone", EventType.Warning, string.Format("{0} n'est pas un numéro de téléphone valide.", clientOld.identification.Telephone), typeof(Data.Types.Telephone), t => entrepriseClient.InformationContact.Telephone = (Data.Types.Telephone)t));
            entrepriseClient.InformationContact.Telephone = telephone;

            Data.Types.Telephone telecopieur;
            if (!OldTelephoneConverter.TryParse(clientOld.identification.Telecopieur, out telecopieur))
                EventLog.GetInstance().Add(new EventLogEntry("Entreprise - Télécopieur", EventType.Warning, string.Format("{0} n'est pas un numéro de téléphone valide.", clientOld.identification.Telecopieur), typeof(Data.Types.Telephone), t => entrepriseClient.InformationContact.Telecopieur = (Data.Types.Telephone)t));
            entrepriseClient.InformationContact.Telecopieur = telecopieur;

            IPersonne personneContact;
            // The contact's phone, extension and email are filled only when the builder resolves a
            // person from the responsible's last and first names.
            if (PersonneClientBuilder.TryGet(_entrepriseClientManager, clientOld.identification.NomResponsable, clientOld.identification.PrenomResponsable, out personneContact))
            {
                Data.Types.Telephone telephoneResp;
                if (!OldTelephoneConverter.TryParse(clientOld.identification.TelephoneResponsable, out telephoneResp))
                    EventLog.GetInstance().Add(new EventLogEntry("Responsable - Téléphone", EventType.Warning, string.Format("{0} n'est pas un numéro de téléphone valide.", clientOld.identification.TelephoneResponsable), typeof(Data.Types.Telephone), t => personneContact.InformationContact.Telephone = (Data.Types.Telephone)t));
                personneContact.InformationContact.Telephone = telephoneResp;

                Data.Types.Telephone posteTelephone;
                // The legacy extension field is tried as a full phone number first: if it parses
                // it goes to AutreTelephone, otherwise the raw text is kept in TelephonePoste,
                // with no warning in either case.
                if (OldTelephoneConverter.TryParse(clientOld.identification.PosteResponsable, out posteTelephone))
                    personneContact.InformationContact.AutreTelephone = posteTelephone;
                else
                    personneContact.InformationContact.TelephonePoste = clientOld.identification.PosteResponsable;

                Data.Types.Email courrierResp;
                if (!OldEmailConverter.TryParse(clientOld.identification.CourrielResponsable, out courrierResp))
                    EventLog.GetInstance().Add(new EventLogEntry("Responsable - Courriel", EventType.Warning, string.Format("{0} n'est pas un courriel valide.", clientOld.identification.CourrielResponsable), typeof(Data.Types.Email), e => personneContact.InformationContact.Email = (Data.Types.Email)e));
                personneContact.InformationContact.Email = courrierResp;
            }
            // Assigned even when TryGet returned false, so the contact then becomes whatever the
            // builder placed in the out variable.
            entrepriseClient.PersonneContact = personneContact;

            // A null or empty name leaves ComptableResponsable untouched; otherwise the TryGet
            // result is ignored and its out value is stored as is.
            if (!string.IsNullOrEmpty(clientOld.identification.ResponsableDossier))
            {
                IComptable comptableResp;
                ComptableBuilder.TryGet(_commonDataManager, clientOld.identification.ResponsableDossier, out comptableResp);
                entrepriseClient.ComptableResponsable = comptableResp;
            }

            // Same rule as above, applied to the signing accountant.
            if (!string.IsNullOrEmpty(clientOld.identification.SignataireDossier))
            {
                IComptable comptableSignataire;
                ComptableBuilder.TryGet(_commonDataManager, clientOld.identification.SignataireDossier, out comptableSignataire);
                entrepriseClient.ComptableSignataire = comptableSignataire;
            }

            // NIM and FADQ are copied without replacing null, unlike the authentication code
            // below.
            entrepriseClient.NumerosAgricoles.NIM = clientOld.numeros.Agrico.NIM;
            entrepriseClient.NumerosAgricoles.FADQ = clientOld.numeros.Agrico.FADQ;
            // A null or empty authentication code becomes string.Empty.
            entrepriseClient.NumerosAgricoles.CodeAuth = string.IsNullOrEmpty(clientOld.infosupppcsra.CodeAuthentification) ? string.Empty : clientOld.infosupppcsra.CodeAuthentification;

            entrepriseClient.ResumeExploitation = clientOld.entreprise.Exploite;

            // "OSBL" in the activity field sets the legal entity to OSBL (an enterprise activity),
            // overriding the legacy legal-entity field.
            if (clientOld.entreprise.NatureActivites == "OSBL")
            {
                entrepriseClient.NatureActivites = Data.Entreprises.Clients.NatureActivites.Entreprise;
                entrepriseClient.EntiteJuridique = Data.Entreprises.Clients.EntiteJuridique.OSBL;
            }
            else
            {
                // Outside the OSBL case, legal entity and nature of activities are each mapped
                // independently by EntrepriseClientConverter.
                entrepriseClient.EntiteJuridique = EntrepriseClientConverter.ToEntiteJuridique(clientOld.entreprise.EntiteJuridique);
                entrepriseClient.NatureActivites = EntrepriseClientConverter.ToNatureActivites(clientOld.entreprise.NatureActivites);
            }

            DateTime dateCreation;
            // The creation date uses the same parse, warn, then assign pattern, with DateTime as
            // the logged type.
            if (!OldDateConverter.TryParse(clientOld.entreprise.DateCreation, out dateCreation))
                EventLog.GetInstance().Add(new EventLogEntry("Entreprise - Date de création", EventType.Warning, string.Format("{0} n'est pas une date valide.", clientOld.entreprise.DateCreation), typeof(DateTime), t => entrepriseClient.DateCreation = (DateTime)t));
            entrepriseClient.DateCreation = dateCreation;

            // Fiscal period flag and bounds are copied directly; nothing here checks that a start
            // precedes its end.
            entrepriseClient.Periodes.AnneeFiscaleUnique = clientOld.entreprise.AnneeFiscaleUnique;
            entrepriseClient.Periodes.Courant.Debut = clientOld.entreprise.DateDebutCourant;
            entrepriseClient.Periodes.Courant.Fin = clientOld.entreprise.DateFinCourant;
            entrepriseClient.Periodes.Precedent.Debut = clientOld.entreprise.DateDebutPrecedent;
            entrepriseClient.Periodes.Precedent.Fin = clientOld.entreprise.DateFinPrecedent;

            // Signature dates are copied without parsing, unlike the creation date.
            entrepriseClient.SignatureDateReelleProduction = clientOld.entreprise.DateReelleProduction;
            entrepriseClient.SignatureDalteRio = clientOld.entreprise.DateSignatureEtats;
            entrepriseClient.SignatureResolutionsAnnuelles = clientOld.entreprise.DateSignatureResolutions;

            entrepriseClient.NumerosFederaux.NoEntreprise = clientOld.numeros.Federal.NoEntreprise ?? string.Empty;
            entrepriseClient.NumerosFederaux.NoIdentSociete = clientOld.numeros.Federal.NoIdentSociete ?? string.Empty;
            entrepriseClient.NumerosFederaux.NoTPS = clientOld.numeros.Federal.CompteTPS ?? string.Empty;
            entrepriseClient.NumerosFederaux.NoCompteEmployeur = clientOld.numeros.Federal.CompteEmploye ?? string.Empty;

            DateTime dateImmatriculation;
            // Only the DateImmatriculation2 legacy field is read for the provincial registration
            // date; a failed parse is logged and the out value is still assigned below.
            if (!OldDateConverter.TryParse(clientOld.numeros.Provincial.DateImmatriculation2, out dateImmatriculation))
                EventLog.GetInstance().Add(new EventLogEntry("Entreprise - Date immatriculation provinciale", EventType.Warning, string.Format("{0} n'est pas une date valide.", clientOld.numeros.Provincial.DateImmatriculation2), typeof(DateTime), date => entrepriseClient.NumerosProvinciaux.DateImmatriculation = (DateTime)date));
            entrepriseClient.NumerosProvinciaux.DateImmatriculation = dateImmatriculation;

            entrepriseClient.NumerosProvinciaux.NoCompteEmployeur = clientOld.numeros.Provincial.NoEmployeur ?? string.Empty;
            entrepriseClient.NumerosProvinciaux.NoCSST = clientOld.numeros.Provincial.NoCSST ?? string.Empty;
            entrepriseClient.NumerosProvinciaux.NoIdentSociete = clientOld.numeros.Provincial.NoIdentification ?? string.Empty;
            entrepriseClient.NumerosProvinciaux.NoNEQ = clientOld.numeros.Provincial.NEQ ?? string.Empty;
            entrepriseClient.NumerosProvinciaux.NoTVQ = clientOld.numeros.Provincial.NoTVQ ?? string.Empty;

            // The report type is mapped by EntrepriseClientConverter; the remaining mandate fields
            // are direct copies or boolean-to-enum choices.
            entrepriseClient.Mandat.TypeRapport = EntrepriseClientConverter.ToTypeRapport(clientOld.entreprise.TypeRapport);
            // The legacy flags are booleans mapped to enums: true means trial-balance accounting,
            // accrual method and accumulated amortization on the accounting basis; false gives the
            // opposite choice.
            entrepriseClient.Mandat.TypeComptabilite = clientOld.entreprise.BalanceDeVerification ? Data.Entreprises.Clients.Mandats.TypeComptabilite.Balance_Verification : Data.Entreprises.Clients.Mandats.TypeComptabilite.Operation;
            entrepriseClient.Mandat.MethodeComptabilite = clientOld.entreprise.MethodeComptabilite ? MethodeComptabilite.Exercice : MethodeComptabilite.Caisse;
            entrepriseClient.Mandat.AmortissementCumule = clientOld.entreprise.ACC ? AmortissementCumule.Comptable : AmortissementCumule.Fiscal;
            // Cost of goods sold, manufacturing and the print options below are copied field for
            // field from the legacy enterprise record.
            entrepriseClient.Mandat.CoutMarchandisesVendues = clientOld.entreprise.CMV;
            entrepriseClient.Mandat.TransformationFabrication = clientOld.entreprise.FabricationTransformation; 
            entrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture = clientOld.entreprise.BilanOuverture;
            entrepriseClient.Mandat.MandatOptionsImpression.CeduleFiscaleProvEqualsFed = clientOld.entreprise.CEDFiscale;
            entrepriseClient.Mandat.MandatOptionsImpression.ImprimerBilan = clientOld.entreprise.ImprimerBilan;
            entrepriseClient.Mandat.MandatOptionsImpression.ImprimerFlux = clientOld.entreprise.ImprimerFlux;
            entrepriseClient.Mandat.MandatOptionsImpression.MentionText = clientOld.entreprise.Mention;
            entrepriseClient.Mandat.MandatOptionsImpression.MentionPagesDalteRio = clientOld.entreprise.MentionPages;
            entrepriseClient.Mandat.MandatOptionsImpression.MentionPageTitre = clientOld.entreprise.CbMention;

        }
    }
}
