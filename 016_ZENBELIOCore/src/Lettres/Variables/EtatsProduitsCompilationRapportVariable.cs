/*
 * Builds a French fragment naming the financial statements, from the print options of the
 * EntrepriseClient's Mandat. It follows the same option logic as the mission variable but words
 * the result differently. The bilan clause carries the company name and date through resteMessage,
 * and the état stands without ", qui comprennent". When no bilan appears, the company name moves
 * into the period clause. A PropertyChanged handler on MandatOptionsImpression calls OnTextChanged
 * for ImprimerFlux, ImprimerBilan and BilanOuverture.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using System.ComponentModel;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    internal class EtatsProduitsCompilationRapportVariable : EntrepriseClientVariableBase
    {
        public EtatsProduitsCompilationRapportVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        /// <summary>
        /// Registration and unregistration both skip a null client and add or remove the same
        /// handler on MandatOptionsImpression.
        /// </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            if (entrepriseClient != null)
            {
                entrepriseClient.Mandat.MandatOptionsImpression.PropertyChanged += MandatOptionsImpressionPropertyChanged;
            }
        }

        void MandatOptionsImpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ImprimerFlux" || e.PropertyName == "ImprimerBilan" || e.PropertyName == "BilanOuverture")
            {
                OnTextChanged(this, System.EventArgs.Empty);
            }
        }

        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            if (entrepriseClient != null)
            {
                entrepriseClient.Mandat.MandatOptionsImpression.PropertyChanged -= MandatOptionsImpressionPropertyChanged;
            }
        }

        public override string GetText(Document document)
        {
            if (EntrepriseClient == null)
                return string.Empty;

            bool doitAfficherUnBilan = EntrepriseClient.Mandat.MandatOptionsImpression.ImprimerBilan || EntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture;

            bool pasBilanouverture = !EntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture;
            bool pasBilanOuvertureetavecbnr = !EntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture && EntrepriseClient.Mandat.MandatOptionsImpression.ImprimerBnr;
            bool afficheBilanouverture = EntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture;
            bool imprimerflux = EntrepriseClient.Mandat.MandatOptionsImpression.ImprimerFlux;
            bool imprimerAgri = EntrepriseClient.Mandat.MandatOptionsImpression.ImprimerAgri;

            //Si aucune case cochée donc message vide pour eviter l'affiche de "qui comprennent ,"
            if (!doitAfficherUnBilan && !pasBilanouverture && !imprimerflux && !pasBilanOuvertureetavecbnr && !imprimerAgri)
            {
                return string.Empty;
            }

            string messageEtat = string.Empty;
            // resteMessage starts as the company-and-date tail used after the bilan clause. It is
            // reassigned later for the ending used when there is no bilan.
            string resteMessage = " de «[ucase:Identification.NomEntreprise]» au [Identification.DateFinCourant]";
            // bilan records whether the bilan clause was written. The no-bilan ending reads it to
            // decide whether to add the company name.
            bool bilan = false;
            if (doitAfficherUnBilan)
            {

                // The leading space is removed by the final Trim, since nothing precedes the bilan
                // clause in this variant.
                messageEtat +=
                    " [ImprimerBilan?\"le [BilanOuverture?\"bilan d'ouverture\":\"bilan\"][typeEtats:false]\"]";
                messageEtat += resteMessage;
                bilan = true;
            }
            if (afficheBilanouverture)
            {
                // When BilanOuverture is set, only the bilan clause with its company-and-date tail
                // is returned.
                return messageEtat;
            }
            else
            {
                if (doitAfficherUnBilan)
                {
                    messageEtat += ", l'état[typeEtats:false]";
                }
                else
                {
                    // Without a bilan, the état is the first words, so it carries no comma or
                    // leading space.
                    messageEtat += "l'état[typeEtats:false]";
                }
            }
            if (pasBilanouverture) //Par défaut
            {
                messageEtat += " des résultats";
                // Bnr and flux together append the [!EntiteActionnaires?...] token and then " et
                // des flux de trésorerie". Bnr alone appends the token's " et" form, and flux
                // alone appends only the flux part.
                if (pasBilanOuvertureetavecbnr & imprimerflux)
                {

                    messageEtat += "[!EntiteActionnaires?\", [TitreAvoir]\":\"[BnrSoldeFinPositif?\", des bénéfices non répartis\":\", du déficit\"]\"] " +
                                    "et des flux de trésorerie";
                }
                else if (pasBilanOuvertureetavecbnr)
                {
                    messageEtat += "[!EntiteActionnaires?\" et [TitreAvoir]\":\"[BnrSoldeFinPositif?\" et des bénéfices non répartis\":\" et du déficit\"]\"]";
                }
                else if (imprimerflux)
                {
                    messageEtat += " et des flux de trésorerie";
                }
                if (imprimerAgri)
                {
                    messageEtat += " ainsi que la déclaration de données financières";
                }
            }
            else if (imprimerAgri & imprimerflux)
            {
                messageEtat += " des flux de trésorerie ainsi que la déclaration de données financières";
            }
            else if (imprimerflux)
            {
                messageEtat += " du flux de trésorerie";
            }
            else if (imprimerAgri)
            {
                messageEtat += "la déclaration de données financières";
            }
            if (doitAfficherUnBilan)
            {
                // With a bilan, "cette date" refers to the date already written by resteMessage. A
                // non-Standard TypeDalteRio says "exercice" and Standard says "période".
                if (EntrepriseClient.Mandat.TypeDalteRio != TypeDalteRio.Standard)
                {
                    messageEtat += " pour l'exercice clos à cette date";
                }
                else
                {
                    messageEtat += " de la période close à cette date";
                }
            }
            else
            {
                // No bilan clause exists in this branch, so bilan is false and the company name
                // goes between the period word and the closing date. With only ImprimerFlux set
                // and a non-Standard type, the result is "l'état[typeEtats:false] des résultats et
                // des flux de trésorerie pour l'exercice de «[ucase:Identification.NomEntreprise]»
                // se clôturant au [Identification.DateFinCourant]".
                resteMessage = bilan ? string.Empty : " de «[ucase:Identification.NomEntreprise]»";
                if (EntrepriseClient.Mandat.TypeDalteRio != TypeDalteRio.Standard)
                {
                    messageEtat += " pour l'exercice" + resteMessage + " se clôturant au [Identification.DateFinCourant]";
                }
                else
                {
                    messageEtat += " de la période" + resteMessage + " se clôturant au [Identification.DateFinCourant]";
                }
            }
            return messageEtat.Trim();
        }
    }
}
