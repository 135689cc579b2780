/*
 * Tests run against the shared program container. Each one opens a client file under a fresh name,
 * sets client properties or worksheet balances, then reads cells, rows or letter text back and
 * compares them. WithNewFile wraps most tests so the file is closed even when an assertion throws.
 * The farm-notes test repeats that pattern by hand because it must save, close, edit the file's
 * SQLite database and reopen it. Values are always set first and read afterwards. Every test here
 * closes its file in a finally block, which matters because the container is shared by all of
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Tests.Converter;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Statements, schedules, notes and letters on a new client file of the program's container (built like Program.Main):
    /// the statements, schedules, notary documents, notes and tax schedules the screens show, and
    /// the reports' wording. The review forms and the licence dialog are in tests/MissionExamen and tests/Core; the ICCA
    /// questionnaires open only behind the ICCA licence, their templates are in tests/Documents.
    /// </summary>
    public class DocumentsTests
    {
        /// <summary>
        /// Creates a client file named "DOC", then the first eight hex digits of a new GUID, then
        /// ".g25", so runs do not reuse a file. The job gets the shared container with that file
        /// open, and Close runs in finally whether the job returns or throws.
        /// </summary>
        private static void WithNewFile(Action<IContainer> job)
        {
            IContainer container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, "DOC" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25"));
            try
            {
                job(container);
            }
            finally
            {
                clientManager.Close();
            }
        }

        [Fact]
        public void EveryStatementScheduleNoteAndTaxScheduleOfANewFileEvaluates()
        {
            WithNewFile(container =>
            {
                var etats = container.Resolve<IEtatsManager>();
                var shown = new[] { EtatTypes.Resultat, EtatTypes.Bilan, EtatTypes.BNR, EtatTypes.FluxTresorerie, EtatTypes.ChiffreAffaire,
                    EtatTypes.FraisFixes, EtatTypes.DocumentsNotaire, EtatTypes.Fisc_Sommaire_Revenus, EtatTypes.Fisc_Cedule_Federale,
                    NoteTypes.NC_Capital_Actions, NoteTypes.NC_Dettes_Long_Terme };
                // Each listed document must yield a statement on a new file. The loop below
                // silently skips nulls, so only this check proves these particular ones exist.
                Assert.All(shown, d => Assert.NotNull(etats.GetEtat(d)));

                // Counts only documents whose statement is built. The total must pass 100 so that
                // a reflection query finding few fields makes the test fail.
                int built = 0;
                // Gathers every public static field of type Document on EtatTypes and NoteTypes by
                // reflection, so a document added as such a field is covered without editing the
                // test.
                foreach (Document document in new[] { typeof(EtatTypes), typeof(NoteTypes) }
                    .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                    .Where(f => f.FieldType == typeof(Document)).Select(f => (Document)f.GetValue(null)))
                {
                    Etat etat = etats.GetEtat(document);
                    // A null means this file has no statement for that document; it is skipped and
                    // not counted.
                    if (etat == null) continue;
                    // A statement of another legal form takes its title from an equity section this file lacks.
                    Assert.False(etat.Activated && string.IsNullOrEmpty(etat.Titre), document.Id);
                    // Reading each cell's value forces its formula to evaluate, so any formula
                    // that throws fails the test.
                    foreach (Row row in etat.Rows)
                        foreach (Cell cell in row.Cells)
                            cell.GetValue<object>();
                    built++;
                }
                Assert.True(built > 100, built.ToString());
            });
        }

        /// <summary>
        /// Sets the trial-balance credit of the first sub-line of the worksheet line with that
        /// number. First throws if the line has no sub-line.
        /// </summary>
        private static void Credit(IContainer container, string noLigne, int montant)
        {
            container.Resolve<IChiffrierManager>().Chiffrier.Lignes[noLigne].SousLignes.First().BalanceVerificationCredit = new Montant(montant);
        }

        /// <summary>
        /// Same as Credit but sets the debit side of the first sub-line.
        /// </summary>
        private static void Debit(IContainer container, string noLigne, int montant)
        {
            container.Resolve<IChiffrierManager>().Chiffrier.Lignes[noLigne].SousLignes.First().BalanceVerificationDebit = new Montant(montant);
        }

        [Fact]
        public void OperatingExpensesScheduleHoldsTheWorksheetLinesAndFeedsTheIncomeStatement()
        {
            WithNewFile(container =>
            {
                // The operating expenses schedule is checked on a business file, so the nature of
                // activities is set before any value is read.
                container.Resolve<IEntrepriseClientManager>().EntrepriseClient.NatureActivites = NatureActivites.Entreprise;
                var etat = container.Resolve<EtatFormulas>();
                Debit(container, "732000", 1200);   // Télécommunications
                Debit(container, "750000", 800);    // amortissement

                // The two debits, 1200 + 800, give a schedule total of 2000. The income
                // statement's operating expenses line must show the same 2000, which shows the
                // schedule feeds it.
                Assert.Equal(new Montant(2000), etat.GetCell(EtatTypes.FraisExploitation, "main", "Total", "Courant").GetValue<Montant>());
                Assert.Equal(new Montant(2000), etat.GetCell(EtatTypes.Resultat, "main.Frais", "Frais d'exploitation", "Courant").GetValue<Montant>());
                Assert.True(etat.IsActivated(EtatTypes.FraisExploitation));
            });
        }

        /// <summary>
        /// "Afficher toutes les lignes": a business's results statement shows each gain or
        /// loss line once (the farm section 581300 and the business one 775500 carry the same labels).
        /// </summary>
        [Fact]
        public void ResultsShowEachGainLineOnce()
        {
            WithNewFile(container =>
            {
                var client = container.Resolve<IEntrepriseClientManager>().EntrepriseClient;
                client.EntiteJuridique = EntiteJuridique.Societe_Capital_Action;
                client.NatureActivites = NatureActivites.Entreprise;

                // Takes the first cell of each row that has cells as that row's label. A label
                // that is not a string becomes null and cannot match.
                var labels = container.Resolve<IEtatsManager>().GetEtat(EtatTypes.Resultat).Rows
                    .Where(r => r.Cells.Any()).Select(r => r.Cells.First().GetValue<object>() as string).ToList();
                // Single fails if the label appears zero times or more than once, so it catches
                // both a missing and a duplicated line.
                Assert.Single(labels, "GAIN SUR RADIATION DE DETTES");
            });
        }

        [Fact]
        public void NotaryDocumentsCaptionEachValueAndNameTheReportType()
        {
            WithNewFile(container =>
            {
                var client = container.Resolve<IEntrepriseClientManager>().EntrepriseClient;
                client.RaisonSociale = "Ferme Tremblay inc.";
                client.Mandat.TypeRapport = TypeRapport.Avis_Au_Lecteur;
                Etat etat = container.Resolve<IEtatsManager>().GetEtat(EtatTypes.DocumentsNotaire);

                // Reads only rows in the Visible state and joins each row's cells with " | ", so a
                // caption and its value are compared as one string.
                var rows = etat.Rows.Where(r => r.IsVisible(VisibleState.Visible))
                    .Select(r => string.Join(" | ", r.Cells.Select(c => c.GetValue<object>())))
                    .ToList();
                Assert.Contains("Nom du client | Ferme Tremblay inc.", rows);
                Assert.Contains("Type de rapport financier | Avis au lecteur", rows);
                Assert.Contains(rows, r => r.StartsWith("Administrateurs"));
            });
        }

        [Fact]
        public void ShareCapitalNoteShowsTheSharesTypedAndSpacesItsTotal()
        {
            WithNewFile(container =>
            {
                var etat = container.Resolve<EtatFormulas>();
                Credit(container, "321000", 100);   // actions de catégorie A
                ((Cell)container.Resolve<IEtatsManager>().GetEtat(NoteTypes.NC_Capital_Actions).GetSection("Main").GetRow("Titre").GetCell("CheckBox")).Value = true;

                // The 100 credited to the class A shares line must land in the other-shares total.
                // The empty spacer row after that group must be visible, while the one after the
                // redeemable-in-equity group stays hidden because nothing was entered there.
                Assert.Equal(new Montant(100), etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions", "Total AutresActions", "Courant").GetValue<Montant>());
                Assert.True(etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions", "Empty AutresActions").IsVisible(VisibleState.Visible));
                Assert.False(etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions", "Empty RachetablesCapitauxPropres").IsVisible(VisibleState.Visible));
            });
        }

        [Fact]
        public void TaxSummaryAddsBackHalfTheMealsButNotTheRent()
        {
            WithNewFile(container =>
            {
                Debit(container, "714000", 3000);   // loyer
                Debit(container, "715000", 1000);   // frais de représentation (50 %)
                Debit(container, "715200", 200);    // frais de représentation non déductibles

                var repas = container.Resolve<EtatFormulas>().GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Frais Repas Representation", "Federal");
                // The 1000 of meals at 50 % adds back 500, and the 200 of non-deductible expenses
                // adds back in full, for 700. The 3000 of rent adds nothing.
                Assert.Equal(new Montant(700), repas.GetValue<Montant>());
            });
        }

        [Fact]
        public void ReaderNoticeAndCompilationReportSpaceTheStatementsTheyName()
        {
            WithNewFile(container =>
            {
                var lettres = container.Resolve<ILettresManager>();
                var client = container.Resolve<IEntrepriseClientManager>().EntrepriseClient;

                // The report type is set before each letter is read so that its resolved text
                // follows the engagement chosen.
                client.Mandat.TypeRapport = TypeRapport.Avis_Au_Lecteur;
                Assert.Contains("la compilation du bilan de", lettres.GetLettre(LettreTypes.AvisLecteur)["p1"]["1"].ResolvedText);

                client.Mandat.TypeRapport = TypeRapport.Compilation;
                Assert.Contains("la direction, le bilan de", lettres.GetLettre(LettreTypes.Compilation)["p1"]["1"].ResolvedText);
            });
        }

        /// <summary>
        /// A farm file whose saved notes order predates the herd note opens with that note among
        /// the ordered notes, so it is numbered.
        /// </summary>
        [Fact]
        public void FarmFileSavedWithoutTheHerdNoteOpensWithIt()
        {
            // This test manages the file by hand instead of using WithNewFile, because it must
            // save, close, edit and reopen the file inside one try.
            IContainer container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            string file = Path.Combine(ProgramContainer.ClientsDirectory, "DOC" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25");
            clientManager.New(file);
            try
            {
                container.Resolve<IEntrepriseClientManager>().EntrepriseClient.NatureActivites = NatureActivites.Agricole;
                // Saving writes the notes order, including the herd note's entry, into the
                // client's SQLite file.
                clientManager.Save();
                string clientFile = Path.Combine(clientManager.ClientDataYearDirectory, clientManager.FileInformations.ClientFile);
                // The file is closed before the direct database edit, so the edit happens outside
                // the program's open session and the reopen below reads it from disk.
                clientManager.Close();
                using (var connection = new SQLiteConnection("Data Source=" + clientFile + ";Version=3;"))
                {
                    connection.Open();
                    // Exactly one row must be deleted, which proves the save wrote the herd note's
                    // order entry. After the delete, the file looks like one saved before that
                    // note existed.
                    using (var delete = new SQLiteCommand("DELETE FROM NotesOrder WHERE documentId = 'NC_Troupeau_Reproducteur'", connection))
                        Assert.Equal(1, delete.ExecuteNonQuery());
                }

                // Reopens the same path. The assertion then requires the herd note to be back
                // among the ordered notes once the file is open.
                clientManager.Open(file, true, null);
                Assert.True(container.Resolve<IDocumentsOrderManager>().OrderedNotes.Contains(NoteTypes.NC_Troupeau_Reproducteur));
            }
            finally
            {
                // Close runs after the reopen, and also after a failure at any earlier step.
                clientManager.Close();
            }
        }
    }
}
