using System.Reflection;
using System.Runtime.CompilerServices;

// Les informations générales relatives à un assembly dépendent de
// l'ensemble d'attributs suivant. Changez les valeurs de ces attributs pour modifier les informations
// associées à un assembly.
[assembly: AssemblyTitle("ZENBELIO.Core")]
[assembly: AssemblyDescription(@"Cet assemblage gère les échanges entre l'interface utilisateur et les données du projet actuellement chargé.

Il a également pour mission de proposer à l'utilisateur une vue plus adaptée des informations à manipuler.")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct(ZENBELIO.Core.Properties.VersionInfo.VersionFull)]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: InternalsVisibleTo("ZENBELIO.Tests")]
