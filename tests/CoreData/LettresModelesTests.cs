/*
 * Builds every letter template named in the letter manager's source and checks that its plain text
 * resolves with no square brackets left. The template names and the resolver's registrations are
 * scraped by regular expression from source files found by walking up from the test directory.
 * Each registered name is backed by a Stub. The whole set is built twice, with every condition
 * answering true and then false, so both branches of conditional text get resolved. The resolver
 * and the row page-break manager are static fields, so they must be set before any letter is
 * built.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Factories;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Documents.Managers.Lettres;

namespace ZENBELIO.Tests.CoreData
{
    /// <summary>
    /// The 28 letter templates embedded in 016 under the names LettresManager asks for, built by
    /// XmlLettreFactory and resolved against the names 016's LettreVariablesConfigurator registers.
    /// </summary>
    public class LettresModelesTests
    {
        /// <summary>
        /// One object plays all four resolver roles. As a variable it prints its own name in angle
        /// brackets, as a condition it returns the fixed result, and as a counter it returns 2. Its
        /// events are empty accessors, so no handler is ever kept.
        /// </summary>
        private class Stub : IVariable, ICondition, IModificator, ICounter
        {
            private readonly string name;
            private readonly bool result;
            public Stub(string name, bool result) { this.name = name; this.result = result; }
            public string GetText(Document document) { return "<" + name + ">"; }
            public bool GetResult(Document document) { return result; }
            // A literal argument such as [typeEtats:true] reaches the modificator as "[true]", as in 016.
            public string ApplyModification(string text) { return text.Replace("[", "").Replace("]", ""); }
            public int Count(Document document) { return 2; }
            public event EventHandler TextChanged { add { } remove { } }
            public event EventHandler ResultChanged { add { } remove { } }
            public event EventHandler CountChanged { add { } remove { } }
        }

        private class NoGetValue : IGetValueVariableFactory
        {
            /// <summary>
            /// Any get-value variable a template asks for throws, with its parameters as the
            /// message. Such a token fails the test instead of resolving silently.
            /// </summary>
            public IVariable BuildGetValue(string @params) { throw new NotSupportedException(@params); }
        }

        private static string Root()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test binary's directory until a folder of that name sits beside it.
            // If the drive root is passed, dir becomes null and Assert.NotNull fails the test.
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "016_ZENBELIOCore")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return Path.Combine(dir.FullName, "016_ZENBELIOCore");
        }

        /// <summary>
        /// Registers every name the configurator registers (read from its source, since 016 is
        /// built separately), each answering <paramref name="conditions"/>.
        /// </summary>
        private static DelegateLettreVariableResolver Resolver(string root, bool conditions)
        {
            var resolver = new DelegateLettreVariableResolver(new NoGetValue());
            var source = File.ReadAllText(Path.Combine(root, "src", "Lettres", "LettreVariablesConfigurator.cs"));
            // Group 1 is the kind of registration and group 2 the quoted name. Only calls whose
            // first argument is a string literal are matched.
            foreach (Match m in Regex.Matches(source, "_resolver\\.Add(Variable|Condition|Modificator|Counter)\\(\"([^\"]+)\""))
            {
                var stub = new Stub(m.Groups[2].Value, conditions);
                switch (m.Groups[1].Value)
                {
                    case "Variable": resolver.AddVariable(m.Groups[2].Value, stub); break;
                    case "Condition": resolver.AddCondition(m.Groups[2].Value, stub); break;
                    case "Modificator": resolver.AddModificator(m.Groups[2].Value, stub); break;
                    // Any kind not matched above is Counter, the one alternative left in the
                    // pattern.
                    default: resolver.AddCounter(m.Groups[2].Value, stub); break;
                }
            }
            return resolver;
        }

        [Fact]
        public void EveryLetterTheManagerNamesBuildsAndResolvesItsTokens()
        {
            var root = Root();
            var names = Regex.Matches(File.ReadAllText(Path.Combine(root, "src", "Managers", "LettresManager.cs")),
                "\"(ZENBELIO\\.Core\\.Lettres\\.Modeles\\.[A-Za-z0-9]+\\.xml)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // The count pins the set at 28, so a template added to or dropped from the manager
            // makes this fail.
            Assert.Equal(28, names.Count);
            // Paragraphs read this static manager while a letter is built. It is set once and
            // serves both passes.
            Paragraphe.RowPageBreakManager = new RowPageBreakManager();

            foreach (var conditions in new[] { true, false })
            {
                ParagraphePart.LettreVariableResolver = Resolver(root, conditions);
                foreach (var name in names)
                {
                    Lettre lettre;
                    // The resource stream is disposed as soon as the factory has built the letter
                    // from it.
                    using (var stream = typeof(ZENBELIO.Core.ResourceStreams).Assembly.GetManifestResourceStream(name))
                        lettre = new XmlLettreFactory().BuildLettre(stream, new Document(name, name), () => true);

                    Assert.Equal("titre", lettre.Paragraphes.First().Id);
                    Assert.False(string.IsNullOrEmpty(lettre.Titre), name);
                    var parts = lettre.Paragraphes.SelectMany(p => p.Parts).ToList();
                    // Only unsigned parts with default text are checked. After resolution, any
                    // square bracket left over is a token the resolver did not know.
                    foreach (var part in parts.Where(p => p.TypeSignature == TypeSignature.Aucune && !string.IsNullOrEmpty(p.DefaultText)))
                        Assert.DoesNotMatch("[\\[\\]]", part.ResolvedText);
                }
            }
        }
    }
}
