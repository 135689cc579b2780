/*
 * Builds a French phrase naming which financial statements the letter covers, from the print
 * options of the client's mandate. Register and Unregister attach and detach one PropertyChanged
 * handler on those options, and that handler raises a text change only for three of their property
 * names. GetText reads five flags and adds a clause to the phrase for each flag that is set. The
 * phrase contains bracketed template expressions, such as [Identification.NomEntreprise], rather
 * than final values.
 */
using System.ComponentModel;
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    internal class EtatsProduitsVariable : EntrepriseClientVariableBase
    {
        public EtatsProduitsVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // The null guard keeps an absent client from causing an exception while the handler is
            // attached.
            if (entrepriseClient != null)
            {
                entrepriseClient.Mandat.MandatOptionsImpression.PropertyChanged += MandatOptionsImpressionPropertyChanged;
            }
        }

        /// <summary>
        /// Filters property changes so that the text is refreshed only when ImprimerFlux,
        /// ImprimerBilan or BilanOuverture changes. Changes to other options are ignored.
        /// </summary>
        private void MandatOptionsImpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName;
           
            if (propertyName == nameof(IOptionsImpression.ImprimerFlux) || propertyName == nameof(IOptionsImpression.ImprimerBilan) || propertyName == nameof(IOptionsImpression.BilanOuverture))
            {
                OnTextChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // The handler is detached from the same options object it was attached to, so that
            // object no longer holds a reference to this variable.
            if (entrepriseClient != null)
            {
                entrepriseClient.Mandat.MandatOptionsImpression.PropertyChanged -= MandatOptionsImpressionPropertyChanged;

              
            }
        }
        public override string GetText(Document document)
        {
            if (EntrepriseClient == null)
            {
                return string.Empty;
            }

            var estimerespBil = EntrepriseClient.Mandat.MandatOptionsImpression.ImprimerBilan || EntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture;
            var estimerespRes = !EntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture;
            var estimerespBen = !EntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture;
            var estimerespFlux = EntrepriseClient.Mandat.MandatOptionsImpression.ImprimerFlux;
            var estimerespAgri = EntrepriseClient.Mandat.MandatOptionsImpression.ImprimerAgri;

            // Counts the statements other than the balance sheet, from 0 to 4. The balance sheet
            // has its own clause, so it is left out of this count. Example: ImprimerBilan true,
            // BilanOuverture false, Flux true, Agri false gives Res 1 + Ben 1 + Flux 1 + Agri 0 =
            // 3.
            var nombreEtat = (estimerespRes ? 1 : 0) + (estimerespBen ? 1 : 0) + (estimerespFlux ? 1 : 0) + (estimerespAgri ? 1 : 0);

            if (!estimerespRes && !estimerespBen && !estimerespFlux && !estimerespBil && !estimerespAgri)
            {
                return string.Empty;
            }

            var liste = string.Empty;
            // For Compilation and Avis_Au_Lecteur reports, the phrase uses the partitive articles
            // "du", "des" and "de l'" instead of "le", "les" and "l'".
            var anonyme = EntrepriseClient.Mandat.TypeRapport == TypeRapport.Compilation || EntrepriseClient.Mandat.TypeRapport == TypeRapport.Avis_Au_Lecteur;
            var bilanPart = false;

            //Le bilan.
            if (estimerespBil)
            {
                // The balance-sheet clause names the company and the closing date. bilanPart
                // records that they were written, so the results clause does not repeat them.
                liste += " [ImprimerBilan?\"" + (anonyme ? "du" : "le") + " [BilanOuverture?\"bilan d'ouverture\":\"bilan\"][typeEtats:false]\"]";

                liste += " de «[ucase:Identification.NomEntreprise]» au [Identification.DateFinCourant]";
                bilanPart = true;
            }

            if (nombreEtat == 0)
            {
                return liste;
            }

            if (estimerespBil)
            {
                // The noun agrees with nombreEtat: two or more statements give the plural "états",
                // and one gives the singular "état". The ", ainsi que" joins this part to the
                // balance-sheet clause.
                liste += ", ainsi que " + (nombreEtat >= 2 ? (anonyme ? "des" : "les") + " états[typeEtats:true]" : (anonyme ? "de l'" : "l'") + "état[typeEtats:false]");
            }
            else
            {
                liste += nombreEtat >= 2 ? " " + (anonyme ? "des" : "les") + " états[typeEtats:true]" : (anonyme ? "de l'" : "l'") + "état[typeEtats:false]";
            }

            if (estimerespRes)
            {
                liste += " des résultats";

                // Adds the company name and date only when no balance-sheet clause already gave
                // them.
                if (!bilanPart)
                {
                    liste += " de «[ucase:Identification.NomEntreprise]» au [Identification.DateFinCourant] ";
                }

                if (estimerespAgri)
                {
                    if (estimerespBen && estimerespFlux)
                    {
                        liste += "[!EntiteActionnaires?\", [TitreAvoir]\":\"[BnrSoldeFinPositif?\", des bénéfices non répartis\":\", du déficit\"]\"], des flux de trésorerie et de la déclaration de données financières";
                    }
                    else if (estimerespBen)
                    {
                        liste += "[!EntiteActionnaires?\", [TitreAvoir]\":\"[BnrSoldeFinPositif?\", des bénéfices non répartis\":\" et du déficit\"]\"] et de la déclaration de données financières";
                    }
                    else if (estimerespFlux)
                    {
                        liste += ", du flux de trésorerie et de la déclaration de données financières";
                    }
                }
                else
                {
                    if (estimerespBen && estimerespFlux)
                    {
                        liste += "[!EntiteActionnaires?\", [TitreAvoir]\":\"[BnrSoldeFinPositif?\", des bénéfices non répartis\":\", du déficit\"]\"] et des flux de trésorerie";
                    }
                    else if (estimerespBen)
                    {
                        liste += "[!EntiteActionnaires?\" et [TitreAvoir]\":\"[BnrSoldeFinPositif?\" et des bénéfices non répartis\":\" et du déficit\"]\"]";
                    }
                    else if (estimerespFlux)
                    {
                        liste += " et du flux de trésorerie";
                    }
                }
            }
            else if (estimerespAgri && estimerespFlux)
            {
                liste += " du flux de trésorerie et de la déclaration de données financières";
            }
            else if (estimerespFlux)
            {
                liste += " du flux de trésorerie";
            }
            else if (estimerespAgri)
            {
                liste += " de la déclaration de données financières";
            }

            // The closing phrase depends on TypeDalteRio: Interimaires produces the "période
            // terminée" wording, and any other value produces the "exercice clos" wording.
            liste += EntrepriseClient.Mandat.TypeDalteRio == TypeDalteRio.Interimaires ? " de la période terminée à cette date" : " pour l'exercice clos à cette date";

            return liste.Trim();
        }
    }
}
