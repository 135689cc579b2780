/*
 * Registers the cell and row formulas of the entity-understanding form in a FormulasProvider,
 * built once in the constructor. Each formula is a lambda that reads the static Entreprise
 * property when the value is evaluated, not when it is registered. Entreprise must therefore be
 * set before any cell is read, and all instances see the same company. The shareholder table is
 * filled through an ItemsMapper that turns each actionnaire into a three-column row, and three
 * column cells then each pick one column from that row. Copying values is not supported.
 */
namespace ZENBELIO.Documents.MissionExamen.Formulas
{
    using System;
    using Core.Documents.Etats.Formulas;
    using Data.Entreprises.Clients;
    using Documents.Etats.Formules;
    using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;

    public class ComprehensionNatureEntiteFormulaProvider : IMissionExamenFormulasProvider
    {
        /// <summary>
        /// Holds every formula under its dotted cell path and is exposed unchanged through
        /// FormulasProvider.
        /// </summary>
        private readonly FormulasProvider provider;

        /// <summary>
        /// Shared by all instances; the formulas registered here read only Entreprise, so Etat and
        /// Form play no part in this class.
        /// </summary>
        public static EtatFormulas Etat { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }
        public static FormFormulas Form { get; set; }

        public ComprehensionNatureEntiteFormulaProvider()
        {
            this.provider = new FormulasProvider();
            this.Initialize();
        }

        private void Initialize()
        {
            this.provider.SetCell("main.Entite.Infos.Name", 
                        new Value<string>(
                            new AppliedValueFormula<string>(
                                () => Entreprise.RaisonSociale)));

            // ToShortDateString formats with the current culture, so the shown date follows the
            // machine's regional settings.
            this.provider.SetCell("main.Entite.Infos.PeriodeFin",
                        new Value<string>(
                            new AppliedValueFormula<string>(
                                () => Entreprise.Periodes.Courant.Fin.ToShortDateString())));

            this.provider.SetCell("main.Informations generales.Type entite.Value",
                        new Value<EntiteJuridique>(
                            new AppliedValueFormula<EntiteJuridique>(
                                () => Entreprise.EntiteJuridique)));

            // The four duration flags compare calendar years only, ignoring month and day, and
            // split the difference into disjoint bands: 1 or less, 2 to 4, 5 to 10, and above 10.
            // A difference of 0, or a negative one where DateCreation falls after the period end,
            // lands here in Phase initiale.
            this.provider.SetCell("main.Informations generales.Situation duree exploitation.Duree exploitation.Phase initiale value",
                        new Value<bool>(
                            new AppliedValueFormula<bool>(
                                () => (Entreprise.Periodes.Courant.Fin.Year - Entreprise.DateCreation.Year) <= 1)));

            // A difference of 3 makes this flag true and the other three false; a difference of 1
            // is excluded by the lower bound and belongs to Phase initiale.
            this.provider.SetCell("main.Informations generales.Situation duree exploitation.Duree exploitation.Moins de 5 ans value",
                        new Value<bool>(
                            new AppliedValueFormula<bool>(
                                () => (Entreprise.Periodes.Courant.Fin.Year - Entreprise.DateCreation.Year < 5) && (Entreprise.Periodes.Courant.Fin.Year - Entreprise.DateCreation.Year > 1))));

            // Both ends are inclusive, so differences of 5 and 10 both select this band.
            this.provider.SetCell("main.Informations generales.Situation duree exploitation.Duree exploitation.5 a 10 ans value",
                        new Value<bool>(
                            new AppliedValueFormula<bool>(
                                () => (Entreprise.Periodes.Courant.Fin.Year - Entreprise.DateCreation.Year <= 10) && (Entreprise.Periodes.Courant.Fin.Year - Entreprise.DateCreation.Year >= 5))));

            // Strictly above 10, so a difference of exactly 10 stays in the previous band.
            this.provider.SetCell("main.Informations generales.Situation duree exploitation.Duree exploitation.Plus de 10 ans value",
                        new Value<bool>(
                            new AppliedValueFormula<bool>(
                                () => (Entreprise.Periodes.Courant.Fin.Year - Entreprise.DateCreation.Year > 10))));

            this.provider.SetCell("main.Informations generales.DateImmatriculation.Value",
                        new Value<string>(
                            new AppliedValueFormula<string>(
                                () => Entreprise.DateImmatriculation.ToShortDateString())));

            // Reads Entreprise.Actionnaires when items are requested and builds one row per
            // shareholder, passing PrenomNom to the row constructor. Each column formula captures
            // its own shareholder a, so rows never share values.
            var actionnairesProvider = new ItemsMapper<Data.Personnes.IActionnaire, TroisColonnesGeneriqueFormulas<string, Data.Personnes.AdministrateurFonctions, Data.Types.Pourcentage>>(
                    () => Entreprise.Actionnaires,
                    a => new TroisColonnesGeneriqueFormulas<string, Data.Personnes.AdministrateurFonctions, Data.Types.Pourcentage>(a.PrenomNom)
                        {
                            Colonne1Data = new AppliedValueFormula<string>(() => a.PrenomNom),
                            Colonne2Data = new AppliedValueFormula<Data.Personnes.AdministrateurFonctions>(() => a.Fonctions),
                            Colonne3Data = new AppliedValueFormula<Data.Types.Pourcentage>(() => a.PourcentageParts),
                        });
            // The row list comes from calling GetItems, not from a list stored at registration.
            this.provider.SetRow(
                "main.Informations generales.Situation proprietaires.Proprietaires",
                new Items<TroisColonnesGeneriqueFormulas<string, Data.Personnes.AdministrateurFonctions, Data.Types.Pourcentage>>
                    { Method = actionnairesProvider.GetItems });

            // The three column cells under the table path each take one formula from the current
            // row: Colonne1Data for Nom, Colonne2Data for Titre and Colonne3Data for
            // Participation. Their type arguments must match the column types of the row type.
            this.provider.SetCell("main.Informations generales.Situation proprietaires.Proprietaires.Nom",
                new ValueApplicator<string, TroisColonnesGeneriqueFormulas<string, Data.Personnes.AdministrateurFonctions, Data.Types.Pourcentage>>(
                    new ItemValueFormulaApplicator<string, TroisColonnesGeneriqueFormulas<string, Data.Personnes.AdministrateurFonctions, Data.Types.Pourcentage>>(f => f.Colonne1Data)));
            this.provider.SetCell("main.Informations generales.Situation proprietaires.Proprietaires.Titre",
                new ValueApplicator<Data.Personnes.AdministrateurFonctions, TroisColonnesGeneriqueFormulas<string, Data.Personnes.AdministrateurFonctions, Data.Types.Pourcentage>>(
                    new ItemValueFormulaApplicator<Data.Personnes.AdministrateurFonctions, TroisColonnesGeneriqueFormulas<string, Data.Personnes.AdministrateurFonctions, Data.Types.Pourcentage>>(f => f.Colonne2Data)));
            this.provider.SetCell("main.Informations generales.Situation proprietaires.Proprietaires.Participation",
                new ValueApplicator<Data.Types.Pourcentage, TroisColonnesGeneriqueFormulas<string, Data.Personnes.AdministrateurFonctions, Data.Types.Pourcentage>>(
                    new ItemValueFormulaApplicator<Data.Types.Pourcentage, TroisColonnesGeneriqueFormulas<string, Data.Personnes.AdministrateurFonctions, Data.Types.Pourcentage>>(f => f.Colonne3Data)));
        }
        #region IMissionExamenFormulasProvider

        public FormulasProvider FormulasProvider
        {
            get { return this.provider; }
        }

        /// <summary>
        /// Indique si toutes les valeurs peuvent être copiées
        /// </summary>
        public bool CanCopyValues
        {
            // Always false, signalling that CopyValues cannot be used.
            get { return false; }
        }

        /// <summary>
        /// Copie toutes les valeurs du document
        /// </summary>
        public void CopyValues()
        {
            // Throws on every call, consistent with CanCopyValues returning false.
            throw new NotSupportedException();
        }

        #endregion
    }


}
