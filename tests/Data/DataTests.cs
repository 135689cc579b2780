/*
 * Tests the data layer: money amounts, worksheet lines built from a small XML model, the address
 * and person validators, person change events, email, depreciation rates, partner signatories, and
 * resolvers that must let go of a shared letter variable. The worksheet tests run a model string
 * through the chain of section, line and sub-line factories. A single test object supplies the
 * bookkeeping type, legal entity, depreciation categories and personal parts. Tests that change
 * the thread culture or the static providers of DetailStock save the previous values and restore
 * them in finally, so other tests are not affected.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Contraintes;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Factories;
using ZENBELIO.Data.Chiffrier.Model.File;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Coordonnees.Adresses;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Validators;
using ZENBELIO.Data.Validators.Coordonnees.Adresses;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;

namespace ZENBELIO.Tests.Data
{
    public class MontantTests
    {
        /// <summary>
        /// Sets the thread culture, runs the action and restores the previous culture even if the
        /// action throws. It returns the action's result, which is why callers end with return.
        /// </summary>
        private static T InCulture<T>(string culture, Func<T> action)
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try { return action(); }
            finally { Thread.CurrentThread.CurrentCulture = previous; }
        }

        [Fact]
        public void ParsesWhatItPrintsAndTheStatementsFormat()
        {
            InCulture("en-US", () =>
            {
                // In en-US, parentheses mean negative and commas group thousands, so "(1,234.50)"
                // becomes -1234.5. It prints with a minus sign, and the printed text parses back
                // to an equal amount.
                Montant m = Montant.Parse("(1,234.50)");
                Assert.Equal(-1234.5, m.Value);
                Assert.Equal("-1,234.50", m.ToString());
                Assert.Equal(m, Montant.Parse(m.ToString()));
                // The composite format the statements use: negatives in parentheses.
                Assert.Equal("(1,234)", ((Montant)(-1234.4)).ToString("{0:#,###;(#,###);0}"));
                // A failed parse must leave the out value at Montant.Zero.
                Montant bad;
                Assert.False(Montant.TryParse("douze", out bad));
                Assert.Equal(Montant.Zero, bad);
                return 0;
            });
        }

        [Fact]
        public void ArithmeticAndComparisonWorkToTheCent()
        {
            // In double arithmetic 0.1 + 0.2 is not exactly 0.3, yet the test requires == to hold.
            Montant somme = (Montant)0.1 + 0.2;
            Assert.True(somme == (Montant)0.3);
            // 2.5 × 10 − 0 = 25.
            Assert.Equal(25.0, (2.5 * (Montant)10 - Montant.Zero).Value);
            Assert.True((Montant)(-0.01) < Montant.Zero);
            // 1.001 and 1.0 differ by less than a cent, so the first must not compare greater.
            Assert.False((Montant)1.001 > (Montant)1.0);
            // Montant.Aggregate folds from a zero seed: 0 + 5 + 2.5 = 7.5.
            Assert.Equal((Montant)7.5, new[] { (Montant)5, (Montant)2.5 }.Aggregate(Montant.Zero, Montant.Aggregate));
        }

        [Fact]
        public void RoundsToWholeUnits()
        {
            // Round takes 12.5 to 12. AccountantRound sends halves away from zero, so 12.5 becomes
            // 13 and -12.5 becomes -13.
            Assert.Equal(12.0, ((Montant)12.5).Round().Value);
            Assert.Equal(13.0, ((Montant)12.5).AccountantRound().Value);
            Assert.Equal(-13.0, ((Montant)(-12.5)).AccountantRound().Value);
        }
    }

    public class ChiffrierFactoryTests
    {
        /// <summary>
        /// TypeComptabiliteChanged keeps no handlers, so the type switch in
        /// LineTotalIsTheSumOfItsSubLines reaches the line without any event being raised.
        /// </summary>
        private class Providers : ITypeComptabiliteProvider, IEntiteJuridiqueProvider, ICategoriesAmortissementProvider, IPartiePersonnellesProvider
        {
            public TypeComptabilite TypeComptabilite { get; set; }
            public event EventHandler TypeComptabiliteChanged { add { } remove { } }
            public EntiteJuridique EntiteJuridique { get; set; }
            public System.Collections.Generic.IEnumerable<CategorieAmortissement> CategoriesAmortissement { get { return new CategorieAmortissement[0]; } }
            public System.Collections.Generic.Dictionary<PartieType, PartiePersonnelle> PartiePersonnelles { get; } = new System.Collections.Generic.Dictionary<PartieType, PartiePersonnelle>();
        }

        private const string Model =
            "<Chiffrier><MetaSection ModelID=\"A\" Titre=\"Actif\">" +
            "<Section ModelID=\"s110000\" Titre=\"Encaisse\" IGRF=\"1001\">" +
            "<Ligne ModelID=\"111000\" Libelle=\"Encaisse\">" +
            "<SousLigne ModelID=\"1\" Libelle=\"Banque A\"/><SousLigne ModelID=\"2\" Libelle=\"Banque B\"/>" +
            "</Ligne></Section></MetaSection></Chiffrier>";

        /// <summary>
        /// Has no settings, enables nothing and returns null for any line.
        /// </summary>
        private class NoRegulAuto : IRegulAutoProvider
        {
            public System.Collections.Generic.IEnumerable<RegulAutoSetting> Items { get { return new RegulAutoSetting[0]; } }
            public RegulAutoSetting this[string ligneID] { get { return null; } }
            public void Enable(string ligneID) { }
            public void Disable(string ligneID) { }
            public bool IsEnabled(string ligneID) { return false; }
        }

        /// <summary>
        /// Reads the model from UTF-8 bytes in memory and selects it for all constraints
        /// (ChiffrierContraintes.Tous). The same providers object fills each provider slot.
        /// </summary>
        private static IChiffrier Create(Providers providers, string model)
        {
            var modelFile = new ChiffrierModelFile(new MemoryStream(Encoding.UTF8.GetBytes(model)));
            var factory = new ChiffrierFactory(new MetaSectionFactory(new SectionFactory(
                new LigneFactory(new SousLigneFactory(), providers, providers, providers))));
            return factory.Create(providers, modelFile.SelectModel(ChiffrierContraintes.Tous), null);
        }

        private static string ModelOfType(string type)
        {
            // Inserts a Type attribute right after the line's ModelID, so "<Ligne
            // ModelID=\"111000\" Libelle=..." becomes "<Ligne ModelID=\"111000\" Type=\"Stock\"
            // Libelle=...".
            return Model.Replace("<Ligne ModelID=\"111000\"", "<Ligne ModelID=\"111000\" Type=\"" + type + "\"");
        }

        [Fact]
        public void LineTotalIsTheSumOfItsSubLines()
        {
            var providers = new Providers { TypeComptabilite = TypeComptabilite.Balance_Verification };
            IChiffrier chiffrier = Create(providers, Model);

            // Single fails unless the model gives exactly one line. Enumerating the line yields
            // its sub-lines.
            ILigne ligne = chiffrier.Lignes.Single();
            var sousLignes = ligne.ToList();
            Assert.Equal(2, sousLignes.Count);
            sousLignes[0].BalanceVerificationDebit = 100.25;
            sousLignes[1].BalanceVerificationDebit = 50;
            sousLignes[1].BalanceVerificationCredit = 20;

            // The debit is 100.25 + 50 = 150.25, and the credit comes only from the second
            // sub-line.
            Assert.Equal(150.25, ligne.BalanceVerificationDebit.Value);
            Assert.Equal(20.0, ligne.BalanceVerificationCredit.Value);
            // In trial-balance mode the manual amounts are kept; in operation mode they are
            // computed from balance and operations instead.
            providers.TypeComptabilite = TypeComptabilite.Operation;
            Assert.Equal(Montant.Zero, ligne.BalanceVerificationDebit);
        }

        // In operation mode a stock that rose is debited by its increase and one that fell is
        // credited by its decrease, so the line ends at the stock's current value.
        [Fact]
        public void StockChangeIsDebitedWhenItRisesAndCreditedWhenItFalls()
        {
            var providers = new Providers { TypeComptabilite = TypeComptabilite.Operation };
            // Saves the static providers so the finally block can put them back.
            var regulAuto = DetailStock.RegulAutoProvider;
            var typeComptabilite = DetailStock.TypeComptabiliteProvider;
            try
            {
                // These are set before the line and its detail are built.
                DetailStock.RegulAutoProvider = new NoRegulAuto();
                DetailStock.TypeComptabiliteProvider = providers;
                ISousLigne sousLigne = Create(providers, ModelOfType("Stock")).Lignes.Single().First();
                // For a line of type Stock the created detail must be a DetailStock, or the cast
                // throws.
                var detail = (DetailStock)sousLigne.Details.CreateDetail();
                detail.Precedent.Valeur = 1000;

                // 1300 − 1000 = 300 on the debit side.
                detail.Courant.Valeur = 1300;
                Assert.Equal(300.0, sousLigne.OperationDebit.Value);
                Assert.Equal(0.0, sousLigne.OperationCredit.Value);

                // 700 against 1000 gives 300 on the credit side, and the debit returns to zero.
                detail.Courant.Valeur = 700;
                Assert.Equal(0.0, sousLigne.OperationDebit.Value);
                Assert.Equal(300.0, sousLigne.OperationCredit.Value);
            }
            finally
            {
                DetailStock.RegulAutoProvider = regulAuto;
                DetailStock.TypeComptabiliteProvider = typeComptabilite;
            }
        }

        // An agricultural stock line is itself an adjustable element, the first of its line, as
        // the adjustments summary prints it ("111000 - 1").
        [Fact]
        public void AgriculturalStockLineHasTheFirstAdjustmentIndex()
        {
            // A new Providers leaves the bookkeeping type and legal entity at their enum defaults.
            var ligne = (IRegularisable)Create(new Providers(), ModelOfType("StockAgricole")).Lignes.Single();
            Assert.Equal(0, ligne.RegulIndex);
        }
    }

    public class AdresseValidationTests
    {
        [Fact]
        public void ValidatorRefusesAnUnknownProvinceAndCommitsTheRest()
        {
            var adresse = new Adresse();
            // As InformationContactValidator gets it.
            var validator = ValidatorFactory.GetValidator<Adresse, AdresseValidator>(adresse);

            validator.Ville = "Rimouski";
            // The unknown province throws on assignment and leaves no validation error. After
            // Commit, the city is written and the region keeps the value a new Adresse has, which
            // the test expects to be "QUEBEC".
            Assert.ThrowsAny<Exception>(() => validator.Region = "ATLANTIDE");
            Assert.Equal(0, validator.Validate().ErrorCount);
            validator.Commit();

            Assert.Equal("Rimouski", adresse.Ville);
            Assert.Equal("QUEBEC", adresse.Region);
        }

        [Fact]
        public void ValidatorShowsTheValueTypedAfterARefusedOne()
        {
            var validator = ValidatorFactory.GetValidator<Adresse, AdresseValidator>(new Adresse());

            Assert.ThrowsAny<Exception>(() => validator.Region = "ATLANTIDE");
            // After a refused value, a valid one must read back from the validator.
            validator.Region = "ONTARIO";
            Assert.Equal("ONTARIO", validator.Region);
        }
    }

    public class PersonneTests
    {
        [Fact]
        public void TitleEditedThroughTheValidatorIsCommittedAndRolledBack()
        {
            var personne = new Personne { Nom = "Roy", Prenom = "Marie" };
            var validator = new ZENBELIO.Data.Validators.Personnes.PersonneValidator(personne);

            // Rollback discards the pending title, which then reads as empty. A second edit
            // followed by Commit reaches the person.
            validator.Titre = "Présidente";
            validator.Rollback();
            Assert.Equal(string.Empty, validator.Titre);
            validator.Titre = "Présidente";
            validator.Commit();
            Assert.Equal("Présidente", personne.Titre);
        }

        [Fact]
        public void AppellationEditsReachLaterListenersAndCopyEditsLeaveTheOriginalQuiet()
        {
            var personne = new Personne { Appellation = new Appellation("Madame", "Mme", true) };
            int appellations = 0, noms = 0;
            personne.AppellationChanged += (sender, e) => appellations++;
            personne.NomChanged += (sender, e) => noms++;

            // An edit made inside the appellation must raise the person's AppellationChanged once.
            personne.Appellation.Abbrege = "Mme.";
            Assert.Equal(1, appellations);
            // Renaming the clone must raise nothing on the original and leave its name empty.
            var copie = (Personne)personne.Clone();
            copie.Nom = "Tremblay";
            Assert.Equal(0, noms);
            Assert.Equal(string.Empty, personne.Nom);
        }

        [Fact]
        public void EmailWithCapitalsIsAccepted()
        {
            // The string converts implicitly and keeps its capitals as typed.
            Email email = "Marie.Roy@Exemple.ca";
            Assert.Equal("Marie.Roy@Exemple.ca", email.ToString());
        }
    }

    public class TauxAmortissementTests
    {
        [Fact]
        public void FrenchUserSeesAndTypesAFrenchRateThatReadsBack()
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            // fr-CA uses a decimal comma, so 2.5 years prints as "2,5 ans" and parses back equal.
            // Parse must also accept the point form.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-CA");
            try
            {
                var taux = new TauxAmortissement(2.5f, TauxAmortissement.TauxAmortissementType.Lineaire);
                Assert.Equal("2,5 ans", taux.ToString());
                TauxAmortissement lu;
                Assert.True(TauxAmortissement.TryParse(taux.ToString(), out lu));
                Assert.Equal(taux, lu);
                // As the chiffrier model writes it.
                Assert.Equal(taux, TauxAmortissement.Parse("2.5 ans"));
            }
            finally { Thread.CurrentThread.CurrentCulture = previous; }
        }
    }

    public class SignatairesTests
    {
        /// <summary>
        /// All four document groups return the same list.
        /// </summary>
        private class Documents : IDocumentsProvider
        {
            public System.Collections.Generic.List<Document> All = new System.Collections.Generic.List<Document>();
            public System.Collections.Generic.IEnumerable<Document> AllDocuments { get { return All; } }
            public System.Collections.Generic.IEnumerable<Document> EtatsDocuments { get { return All; } }
            public System.Collections.Generic.IEnumerable<Document> NotesDocuments { get { return All; } }
            public System.Collections.Generic.IEnumerable<Document> LettresDocuments { get { return All; } }
        }

        [Fact]
        public void PartnersSignOnlyTheirDocumentsTheyAreActivatedFor()
        {
            var documents = new Documents();
            // The balance sheet may be signed by anyone, while the resolution is for shareholders
            // only.
            var bilan = new Document("Bilan", "Bilan") { TypeSignataire = TypeSignataire.Tous };
            var resolution = new Document("ResolutionActionnaires", "Résolution") { TypeSignataire = TypeSignataire.Actionnaire };
            documents.All.Add(bilan);
            documents.All.Add(resolution);

            var associes = new Associes(documents);
            IAssocie marie = associes.TypedCreate(new Personne { Nom = "Roy", Prenom = "Marie" });
            IAssocie luc = associes.TypedCreate(new Personne { Nom = "Roy", Prenom = "Luc" });

            // Partners can only sign the documents meant for partners.
            Assert.Equal(new[] { bilan }, associes.GetDocuments());
            // Activates Marie for the balance sheet only. Luc stays inactive, and removing Marie
            // leaves the document with no signer.
            associes.SetActivation(marie, new[] { bilan }, true);

            Assert.Equal(new IPersonne[] { marie }, associes.GetSignataires(bilan));
            Assert.True(associes.GetActivation(marie, new[] { bilan }));
            Assert.False(associes.GetActivation(luc, new[] { bilan }));
            associes.Remove(marie);
            Assert.Empty(associes.GetSignataires(bilan));
        }
    }

    public class AppliedVariableTests
    {
        /// <summary>
        /// The text is the document's name, and Listeners counts the handlers subscribed to
        /// TextChanged.
        /// </summary>
        private class SharedVariable : ZENBELIO.Data.Managers.Lettres.IVariable
        {
            public string GetText(Document document) { return document.Name; }
            public event EventHandler TextChanged;
            public int Listeners { get { return TextChanged?.GetInvocationList().Length ?? 0; } }
        }

        /// <summary>
        /// Not inlining keeps each resolver out of the test method's frame so it can be collected.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Resolve(SharedVariable variable, Document document, int times)
        {
            for (int i = 0; i < times; i++)
                Assert.Equal("Lettre", new ZENBELIO.Data.Managers.Lettres.AppliedVariable(variable, document).Text);
        }

        // A letter's text resolved again and again against one registered variable: the
        // resolvers read and dropped are freed, and each unsubscribes as it goes.
        [Fact]
        public void ResolversDroppedAfterReadingLeaveTheSharedVariable()
        {
            var variable = new SharedVariable();
            Resolve(variable, new Document("Lettre", "Lettre"), 100);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Fewer than 100 listeners means at least some resolvers were freed and unsubscribed.
            Assert.True(variable.Listeners < 100, variable.Listeners + " resolvers still listen");
        }
    }
}
