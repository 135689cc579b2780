/*
 * Builds the cell and row formulas for the notary documents report by registering lambdas on one
 * FormulasProvider, each keyed by a dotted template path such as main.section.row.cell. The
 * constructor stores the blank-mode flag and then runs Initialize once, so the static
 * Proprietaires and Visibility properties must be assigned before construction. Owner counts, the
 * administrator and shareholder pair tables and the fixed visibility states are computed at that
 * moment, while most Entreprise values are read only when a cell lambda runs. In blank mode the
 * header and the administrator and shareholder tables get empty placeholders. The issuance,
 * buyback, transfer, dividend, bonus and special-instruction sections are registered the same way
 * in both modes, mostly as blank cells whose row counts follow the number of owners, and callers
 * take the filled provider from the FormulasProvider property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Types;
using ZENBELIO.Data;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public class DocumentsNotaireFormulasProvider
    {
        /// <summary>
        /// Receives every SetEtat, SetRow and SetCell call made by Initialize and is handed out
        /// through the FormulasProvider property.
        /// </summary>
        private readonly FormulasProvider provider;
        /// <summary>
        /// These static properties are shared by every instance, so each instance reads whatever
        /// was assigned last; Initialize dereferences Proprietaires and Visibility during
        /// construction, so they need values before the constructor runs.
        /// </summary>
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }
        public static VisibilityFormulas Visibility { get; set; }
        public static ProprietairesFormulas Proprietaires { get; set; }
        /// <summary>
        /// Read only by Initialize, which runs once from the constructor, so changing it afterwards
        /// leaves the registered formulas as they were.
        /// </summary>
        public bool _AfficherVide { get; set; }
        /// <summary>
        /// One printed shareholder row holding two side-by-side shareholders; an unused second slot
        /// keeps an empty name and Pourcentage.Zero, which the percentage cells print as blank.
        /// </summary>
        private class ActionnaireColonne 
        {
            public string Actionnaire1;
            public string Actionnaire2;
            public Pourcentage pourcentage1;
            public Pourcentage pourcentage2;
            public ActionnaireColonne(string st1, Pourcentage pour1, string st2, Pourcentage pour2 )
            {
                Actionnaire1 = st1;
                Actionnaire2 = st2;
                pourcentage1 = pour1;
                pourcentage2 = pour2;
            }
        }
        /// <summary>
        /// One printed administrator row holding two administrators with their function titles; an
        /// unfilled second slot keeps empty strings.
        /// </summary>
        private class AdministrateurColonne
        {
            public string Administrateur1;
            public string Administrateur2;
            public string titre1;
            public string titre2;
            public AdministrateurColonne(string st1, string t1, string st2, string t2)
            {
                Administrateur1 = st1;
                Administrateur2 = st2;
                titre1 = t1;
                titre2 = t2;
            }
        }
        /// <summary>
        /// The flag is stored before Initialize runs so that the blank-mode branches see it.
        /// </summary>
        public DocumentsNotaireFormulasProvider(bool AfficherVide)
        {
            this.provider = new FormulasProvider();
            this._AfficherVide = AfficherVide;
            Initialize();
        }

        public FormulasProvider FormulasProvider { get { return this.provider; } }

        /// <summary>
        /// Each if on _AfficherVide picks between real data and placeholders for one section; the
        /// later sections are registered identically in both modes.
        /// </summary>
        private void Initialize() {
            // The report is always active and its title is fixed, whatever the mode.
            this.provider.SetEtat(new Activated { Method = () => true }, new Titre { Method = () => "Documents pour le notaire" });

            // These lambdas read Entreprise when the cell is evaluated, not here, so Entreprise
            // only has to be set before rendering.
            if (_AfficherVide == false)
            {
                provider.SetCell<string>("main.header1.DocNotNomClient",
                a => string.Format("{0}", Entreprise.RaisonSociale));

                // ToShortDateString follows the current culture, so the printed date format
                // depends on the thread's culture.
                provider.SetCell<string>("main.tableAnneeImposition.trannee_imposition.annee_imposition",
                a => Entreprise.Periodes.Courant.Fin.ToShortDateString() );

                provider.SetCell<string>("main.trDateAcceptation.DateAcceptation",
                a => string.Format("{0}", Entreprise.SignatureResolution.Date.ToShortDateString() ));

                provider.SetCell<string>("main.trDateRapportFinancier.DateRapportFinancier",
                a => Entreprise.DateSignatureEtatFinancier.Date.ToShortDateString());

                // A new TypeRapportProvider is created on each evaluation to turn the TypeRapport
                // value into its display name.
                provider.SetCell<string>("main.trTypeRapportFinancier.TypeRapportFinancier",
                a => string.Format("{0}", new ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats.TypeRapportProvider().GetName(Entreprise.TypeRapport)));

                // An enterprise with no signing accountant prints an empty name instead of
                // dereferencing null.
                provider.SetCell<string>("main.trAccountingInformation.DocAccountingName",
               a =>    string.Format("{0}", (Entreprise.ComptableSignataire != null ? Entreprise.ComptableSignataire.NomPrenom : "")));
            }
                else
            {
                // Blank mode: the header cells return empty strings.
                provider.SetCell<string>("main.header1.DocNotNomClient",
                a => string.Format("{0}", ""));

                provider.SetCell<string>("main.tableAnneeImposition.trannee_imposition.annee_imposition",
                a => string.Format("{0}", ""));

                provider.SetCell<string>("main.trDateAcceptation.DateAcceptation",
                a => string.Format("{0}", ""));

                provider.SetCell<string>("main.trDateRapportFinancier.DateRapportFinancier",
                a => string.Format("{0}", ""));

                provider.SetCell<string>("main.trTypeRapportFinancier.TypeRapportFinancier",
                a => string.Format("{0}", ""));

                // Unlike the other header cells, the accountant name is still read from Entreprise
                // in blank mode, so Entreprise must be non-null when this cell is evaluated even
                // for an empty form.
                provider.SetCell<string>("main.trAccountingInformation.DocAccountingName",
               a => string.Format("{0}", (Entreprise.ComptableSignataire != null ? Entreprise.ComptableSignataire.NomPrenom : "")));
            }
            ///listeAdminsitrateurs
            if (_AfficherVide == false)
            {
                // Only owners whose Fonctions is not Aucune count as administrators, laid out two
                // per row; the row count is half the count rounded away from zero, so 5
                // administrators give 2.5, rounded to 3 rows, and 4 give 2.
                AdministrateurColonne[] ListeAdministrateur = new AdministrateurColonne[(int)Math.Round((float)Proprietaires.GetActionnaires().Where(a => a.Fonctions != AdministrateurFonctions.Aucune).Count() / 2f, MidpointRounding.AwayFromZero)];
                var fonctionsProvider = new AdministrateurFonctionsProvider();
                int compteur = 0; int ligne = 0;
                // With no administrators the array is empty and the else branch prints a blank
                // table instead.
                if (ListeAdministrateur.Count() > 0)
                {
                    // Even positions start a new row in the first column, and odd positions fill
                    // the second column and then advance the row. For 3 administrators A, B and C,
                    // A and B share row 0 and C starts row 1, whose second column stays empty.
                    foreach (Administrateur admin in Proprietaires.GetActionnaires().Where(a => a.Fonctions != AdministrateurFonctions.Aucune))
                    {
                        if (compteur % 2 == 0)
                        {
                            ListeAdministrateur[ligne] = new AdministrateurColonne(admin.NomPrenom, fonctionsProvider.GetString(admin), "", "");
                        }
                        else
                        {
                            ListeAdministrateur[ligne].Administrateur2 = admin.NomPrenom;
                            ListeAdministrateur[ligne].titre2 = fonctionsProvider.GetString(admin);
                            ligne++;
                        }
                        compteur++;
                    }
                    // The lambdas capture ListeAdministrateur, built at construction, so later
                    // changes to the owners do not alter this table.
                    provider.SetRow<int>("main.listeAdministrateur.ligneAdministrateur",
                              i => Enumerable.Range(0, ListeAdministrateur.Count()));
                    provider.SetCell<string, int>("main.listeAdministrateur.ligneAdministrateur.nomAdministrateur1",
                        i => ListeAdministrateur[i].Administrateur1);
                    provider.SetCell<string, int>("main.listeAdministrateur.ligneAdministrateur.administrateurtitre1",
                        i => ListeAdministrateur[i].titre1);
                    provider.SetCell<string, int>("main.listeAdministrateur.ligneAdministrateur.nomAdministrateur2",
                        i => ListeAdministrateur[i].Administrateur2);
                    provider.SetCell<string, int>("main.listeAdministrateur.ligneAdministrateur.administrateurtitre2",
                        i => ListeAdministrateur[i].titre2);
                        }
                else
                {
                    // Two placeholder rows with a single space in the first name cell keep the
                    // empty table visible; the other cells of these rows get no formula here.
                    provider.SetRow<int>("main.listeAdministrateur.ligneAdministrateur",
                        i => Enumerable.Range(0, 2));
                    provider.SetCell<string, int>("main.listeAdministrateur.ligneAdministrateur.nomAdministrateur1",
                      i => " ");
                }
               } 
                else
                {
                // Blank mode uses the same two placeholder rows as an enterprise with no
                // administrators.
                provider.SetRow<int>("main.listeAdministrateur.ligneAdministrateur",
                i => Enumerable.Range(0, 2));
                provider.SetCell<string, int>("main.listeAdministrateur.ligneAdministrateur.nomAdministrateur1",
                i => " ");
            }

            // ligneActionnaire
            if (_AfficherVide == false)
            {
                // Shareholders are owners whose PourcentageParts is not Pourcentage.Zero, paired
                // two per row with the same rounding: 3 shareholders give 1.5, rounded to 2 rows.
                ActionnaireColonne[] ListeActionnaire = new ActionnaireColonne[(int)Math.Round((float)Proprietaires.GetActionnaires().Where(e => e.PourcentageParts != Pourcentage.Zero).Count() / 2f, MidpointRounding.AwayFromZero)];
                int compteur = 0; int ligne = 0;
                if (ListeActionnaire.Count() > 0)
                {

                    // Same even/odd pairing as the administrator table; an odd last shareholder
                    // leaves the second column with an empty name and Pourcentage.Zero.
                    foreach (ZENBELIO.Data.Personnes.Actionnaire actionnaire in Proprietaires.GetActionnaires().Where(e => e.PourcentageParts != Pourcentage.Zero))
                    {
                        if (compteur % 2 == 0)
                        {

                            ListeActionnaire[ligne] = new ActionnaireColonne(actionnaire.NomPrenom, actionnaire.PourcentageParts, "", Pourcentage.Zero);
                        }
                        else
                        {
                            ListeActionnaire[ligne].Actionnaire2 = actionnaire.NomPrenom;
                            ListeActionnaire[ligne].pourcentage2 = actionnaire.PourcentageParts;
                            ligne++;
                        }
                        compteur++;
                    }
                    provider.SetRow<int>("main.actionTest.ligneActionnaire",
                              i => Enumerable.Range(0, ListeActionnaire.Count()));
                    provider.SetCell<string, int>("main.actionTest.ligneActionnaire.act1",
                        i => ListeActionnaire[i].Actionnaire1);
                    // Zero percentages print as empty text, which blanks the unused second slot of
                    // a final odd row.
                    provider.SetCell<string, int>("main.actionTest.ligneActionnaire.pourcent1",
                        i => ListeActionnaire[i].pourcentage1 != Pourcentage.Zero ? ListeActionnaire[i].pourcentage1.ToString() : "");
                    provider.SetCell<string, int>("main.actionTest.ligneActionnaire.act2",
                        i => ListeActionnaire[i].Actionnaire2);
                    provider.SetCell<string, int>("main.actionTest.ligneActionnaire.pourcent2",
                        i => ListeActionnaire[i].pourcentage2 != Pourcentage.Zero ? ListeActionnaire[i].pourcentage2.ToString() : "");
                }
                else
                {
                    // No shareholder has a nonzero share, so two placeholder rows are shown, as in
                    // the administrator table.
                    provider.SetRow<int>("main.actionTest.ligneActionnaire",
                              i => Enumerable.Range(0, 2));
                    provider.SetCell<string, int>("main.actionTest.ligneActionnaire.act1",
                        i => " ");
                }
            }
            else
            {
                provider.SetRow<int>("main.actionTest.ligneActionnaire",
                    i => Enumerable.Range(0, 2));
                provider.SetCell<string, int>("main.actionTest.ligneActionnaire.act1",
                    i => " ");
            }


            // liste des emissions d'actions

            List<string> minLigne = new List<string>();
            // minLigne holds four single spaces because the row lambdas index it with i from 0 to
            // 3; the same list is refilled and reused for the special instruction sections, and
            // since the lambdas read it on evaluation, all of them see its final contents.
            minLigne.Add(" ");
            minLigne.Add(" ");
            minLigne.Add(" ");
            minLigne.Add(" ");
            // Four blank issuance rows, each a_qui cell returning its entry of minLigne.
            provider.SetRow<int>("main.emissionsActions.emission", i => Enumerable.Range(0, 4));
            provider.SetCell<string, int>("main.emissionsActions.emission.a_qui",
                                        i => { return minLigne[i]; });
            // Six fixed placeholder rows; their cells take no row index, so every row prints the
            // same "..." markers and empty values.
            provider.SetRow<int>("main.emissionsActions.emission1", i => Enumerable.Range(0, 6));
            provider.SetCell<string>("main.emissionsActions.emission1.a_qui",
                                         a => "...");

            provider.SetCell<string>("main.emissionsActions.emission1.qte_actions",
                                         a => "");

            provider.SetCell<string>("main.emissionsActions.emission1.categorie",
                                         a => "...");

            provider.SetCell<Montant>("main.emissionsActions.emission1.montant",
                                         a => Montant.Zero);

            provider.SetCell<string>("main.emissionsActions.emission1.date",
                                         a => "");

            // Four blank buyback rows with empty text and a zero amount.
            provider.SetRow<int>("main.RachatActions.Tr2", i => Enumerable.Range(0, 4));
            provider.SetCell<string>("main.RachatActions.Tr2.Td1",
                                        a => "");
            provider.SetCell<Montant>("main.RachatActions.Tr2.Td4",
                                        a => Montant.Zero);

            //a_qui un cas particulier et besoin de savoir le nb d'actionanire
            int leNbDActionnaire = Proprietaires.GetActionnaires().Count() - 4 < 0 ? 1 : Proprietaires.GetActionnaires().Count() - 4;
            // leNbDActionnaire is the owner count minus four, or 1 when that is negative: 2 owners
            // give 1 row, 6 owners give 2 rows and exactly 4 owners give 0 rows. The count is
            // taken at construction.
            provider.SetRow<int>("main.RachatActions.rachat", i => Enumerable.Range(0, leNbDActionnaire));


            // Every buyback row gets the same placeholders, with the check box off and a fixed
            // "Oui" label.
            provider.SetCell<string>("main.RachatActions.rachat.dequi",
                                                    a => "...");


            provider.SetCell<string>("main.RachatActions.rachat.qteAction",
                                                    a => "");

            provider.SetCell<string>("main.RachatActions.rachat.Categorie",
                                                    a => "...");


            provider.SetCell<Montant>("main.RachatActions.rachat.montant",
                                                    a => Montant.Zero);

            provider.SetCell<bool>("main.RachatActions.rachat.check",
                                                    a => false);

            provider.SetCell<string>("main.RachatActions.rachat.oui",
                                                    a => "Oui");

            provider.SetCell<string>("main.RachatActions.rachat.date",
                                                    a => ""); 

            // Tr4 and Tr5 always get the Invisible state, whatever the owner data; their cells
            // still get empty and zero values.
            provider.SetRow("main.transfertAction.Tr4", Visibility.FixedState(VisibleState.Invisible));
            
            provider.SetCell<string>("main.transfertAction.Tr4.Td5",
                                                  a => "");
            provider.SetCell<Montant>("main.transfertAction.Tr4.Td18",
                                                        a => Montant.Zero);

            provider.SetRow("main.transfertAction.Tr5", Visibility.FixedState(VisibleState.Invisible));

            provider.SetCell<string>("main.transfertAction.Tr5.Td20",
                                                  a => "");
            provider.SetCell<Montant>("main.transfertAction.Tr5.Td23",
                                                a => Montant.Zero);

            // Transfers are laid out only when there are at least two owners; otherwise the de_qui
            // row is set to Hidden.
            if (Proprietaires.GetActionnaires().Count() > 1)
            {
                // nombre de linge ou il y a 2 actionnaire
                int nbligne = Proprietaires.GetActionnaires().Count() > 2 ? (Proprietaires.GetActionnaires().Count() - 1) * 2 : 2;

                // nbligne is 2 for two owners and (count - 1) * 2 above that, so 3 owners give 4
                // rows and 5 give 8. Rows come in pairs, with even indexes labelled "De qui: " and
                // odd ones "À qui: ", so each pair is one transfer.
                provider.SetRow<int>("main.transfertAction.de_qui", i => Enumerable.Range(0, nbligne));
                provider.SetCell<string, int>("main.transfertAction.de_qui.texte",
                                        i => { return i % 2 == 0 ? "De qui: " : "À qui: "; });

                provider.SetCell<string>("main.transfertAction.de_qui.qte",
                                        a =>"");
                provider.SetCell<string>("main.transfertAction.de_qui.categorie",
                                        a => "");
                provider.SetCell<Montant>("main.transfertAction.de_qui.montant",
                                        a => Montant.Zero);
                provider.SetCell<string>("main.transfertAction.de_qui.date",
                                        a => "");
            }
            else
            {
                provider.SetRow("main.transfertAction.de_qui", Visibility.FixedState(VisibleState.Hidden));
            }

            //dividennde

            provider.SetRow("main.dividende.dividende1", Visibility.FixedState(VisibleState.Invisible));
            provider.SetRow("main.dividende.dividende2", Visibility.FixedState(VisibleState.Invisible));

            // Both dividend rows are fixed Invisible just above; their montantGlobal cells are
            // registered through the SetCell overload that takes no lambda.
            provider.SetCell<string>("main.dividende.dividende1.payableLe",
                                        a => "");
            provider.SetCell< Montant>("main.dividende.dividende1.montantGlobal");

            provider.SetCell<string>("main.dividende.dividende2.payableLe",
                                        a => "");
            provider.SetCell<Montant>("main.dividende.dividende2.montantGlobal");

            //dividendeInfo 
            provider.SetCell<Montant>("main.dividendeInfo.dividendeInfo1.montant");
            // The four dividendeInfo amount cells use the same SetCell overload without a lambda.
            provider.SetCell<Montant>("main.dividendeInfo.dividendeInfo2.montant");
            provider.SetCell<Montant>("main.dividendeInfo.dividendeInfo3.montant");
            provider.SetCell<Montant>("main.dividendeInfo.dividendeInfo4.montant");

            //une ligne par actionnaire
            if (Proprietaires.GetActionnaires().Count() < 3)
            {
                // Fewer than three owners still give three rows, so 0, 1 or 2 owners print 3 rows
                // and 5 owners print 5; only dividendeInfo1 is given a row count here.
                provider.SetRow<int>("main.dividendeInfo.dividendeInfo1", i => Enumerable.Range(0, 3));
            }
            else
            {
                // The count is taken inside the row lambda, so it reflects the owners at
                // evaluation time rather than at construction.
                provider.SetRow<int>("main.dividendeInfo.dividendeInfo1", i => Enumerable.Range(0, Proprietaires.GetActionnaires().Count()));
            }

            //boni

            provider.SetRow<int>("main.boni.boni", i => Enumerable.Range(0, Proprietaires.GetActionnaires().Count()));
            // The boni rows number one per owner, counted when their row lambda runs, so no owners
            // give no rows; every a_qui cell is a single space.
            provider.SetCell<string, int>("main.boni.boni.a_qui",
                                        i => { return " "; });


            // Refilling minLigne also changes what the issuance a_qui cells read, since their
            // lambdas hold this same list; it must keep at least four entries for all these
            // sections.
            minLigne.Clear();
            minLigne.Add(" ");
            minLigne.Add(" ");
            minLigne.Add(" ");
            minLigne.Add(" ");
            //instructionSpecial
            provider.SetRow<int>("main.instructionSpecial.ligneInstruction", i => Enumerable.Range(0, 4));
            // Both instruction sections have four rows and read the same minLigne entries.
            provider.SetCell<string, int>("main.instructionSpecial.ligneInstruction.instruction",
                                        i => { return minLigne[i]; });
            provider.SetRow<int>("main.instructionSpecial1.ligneInstruction", i => Enumerable.Range(0, 4));
            provider.SetCell<string, int>("main.instructionSpecial1.ligneInstruction.instruction",
                                        i => { return minLigne[i]; });
        }
    }
}
