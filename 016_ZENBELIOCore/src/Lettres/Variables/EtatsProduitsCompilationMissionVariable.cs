/*
 * Builds a French sentence fragment listing the financial statements to name, driven by the print
 * options of the EntrepriseClient's Mandat. Bracketed tokens such as
 * [Identification.DateFinCourant] and [ImprimerBilan?...] are kept literally in the returned text.
 * A PropertyChanged handler on MandatOptionsImpression calls OnTextChanged for three of the
 * options GetText reads. GetText appends clauses in order: bilan, état des résultats with its
 * optional Bnr and flux parts, then the closing period wording chosen by TypeDalteRio.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using System.ComponentModel;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    internal class EtatsProduitsCompilationMissionVariable : EntrepriseClientVariableBase
    {
        public EtatsProduitsCompilationMissionVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            if (entrepriseClient != null)
            {
                entrepriseClient.Mandat.MandatOptionsImpression.PropertyChanged += MandatOptionsImpressionPropertyChanged;
            }
        }

        void MandatOptionsImpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ImprimerFlux, ImprimerBilan and BilanOuverture trigger a refresh. Other option
            // properties are filtered out by name.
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

            // doitAfficherUnBilan is true for either ImprimerBilan or BilanOuverture, so either
            // one starts the text with the ", qui comprennent" bilan clause.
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
            if (doitAfficherUnBilan)
            {

                messageEtat +=
                    ", qui comprennent [ImprimerBilan?\"le [BilanOuverture?\"bilan d'ouverture\":\"bilan\"][typeEtats:false]\"] au [Identification.DateFinCourant]";

            }
            if (afficheBilanouverture)
            {
                // With BilanOuverture set, the result is only the bilan clause, returned at once.
                // The état, flux, declaration and period clauses never apply in that case.
                return messageEtat;
            }
            else
            {
                if (doitAfficherUnBilan)
                {
                    // After a bilan clause, the état is chained with a comma. Without one, the
                    // état itself opens the ", qui comprennent" list.
                    messageEtat += ", l'état[typeEtats:false]";
                }
                else
                {
                    messageEtat += ", qui comprennent l'état[typeEtats:false]";
                }
            }
            if (pasBilanouverture) //Par défaut
            {
                // Worked case: ImprimerBilan and ImprimerFlux set, BilanOuverture and ImprimerBnr
                // clear, Standard type. The bilan clause is followed by ", l'état[typeEtats:false]
                // des résultats et des flux de trésorerie de la période close à cette date".
                messageEtat += " des résultats";
                if (pasBilanOuvertureetavecbnr & imprimerflux)
                {

                    // With both Bnr and flux, the [!EntiteActionnaires?...] token chooses between
                    // [TitreAvoir] and the bénéfices or déficit wording, and " et des flux de
                    // trésorerie" follows.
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
                // The financial-data declaration is added after whichever Bnr and flux parts
                // applied.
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
            // With a bilan clause, the ending points back to "cette date", already named in that
            // clause. Without one, the ending names [Identification.DateFinCourant] itself.
            // TypeDalteRio.Standard picks "période" and any other value picks "exercice".
            if (doitAfficherUnBilan)
            {
                if (EntrepriseClient.Mandat.TypeDalteRio != TypeDalteRio.Standard)
                {
                    messageEtat += " pour l'exercice clos à cette date";
                }
                else
                {
                    messageEtat += " de la période close à cette date";
                }
            }
            else if (EntrepriseClient.Mandat.TypeDalteRio != TypeDalteRio.Standard)
            {
                    messageEtat += " pour l'exercice se clôturant au [Identification.DateFinCourant]";
            }
            else
            {
                    messageEtat += " de la période se clôturant au [Identification.DateFinCourant]";
            }
            // Trim strips only surrounding whitespace, so the comma opening ", qui comprennent"
            // remains.
            return messageEtat.Trim();
        }
    }
}
