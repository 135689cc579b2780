/*
 * Prepares the statement subsystem in one pass. The constructor only validates and stores its
 * dependencies, and nothing is registered until Configure is called. Configure first loads the
 * style sheet embedded in this assembly into the style repository. It then installs text
 * converters for amounts, percentages, legal entities and director functions. Finally, it
 * registers functions that turn rows, sub-lines, columns, partners and fiscal assets into string
 * identifiers.
 */
using System;
using System.Reflection;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Core.Documents.Etats
{
    public class EtatsConfiguration
    {
        private readonly IModifiableIdentifierProvider identifierProvider;
        private readonly IModifiableStyleRepository styleRepository;
        private readonly IStyleParser styleParser;
        private readonly IObjectConvertionManager objectConvertionManager;
        private readonly string styleFile;
        private readonly IAssocieDao associeDao;

        /// <summary>
        /// Each field is assigned inside its own check, so the value is stored before it is tested;
        /// every dependency is required, and an empty styleFile raises ArgumentException rather
        /// than ArgumentNullException.
        /// </summary>
        public EtatsConfiguration(IModifiableIdentifierProvider identifierProvider, IModifiableStyleRepository styleRepository, IStyleParser styleParser, string styleFile, IObjectConvertionManager objectConvertionManager, IAssocieDao associeDao)
        {
            if ((this.identifierProvider = identifierProvider) == null)
                throw new ArgumentNullException(nameof(identifierProvider));

            if ((this.styleRepository = styleRepository) == null)
                throw new ArgumentNullException(nameof(styleRepository));

            if ((this.styleParser = styleParser) == null)
                throw new ArgumentNullException(nameof(styleParser));

            if ((this.objectConvertionManager = objectConvertionManager) == null)
                throw new ArgumentNullException(nameof(objectConvertionManager));

            if (string.IsNullOrEmpty(this.styleFile = styleFile))
                throw new ArgumentException("style file cannot be empty.");

            if ((this.associeDao = associeDao) == null)
                throw new ArgumentNullException(nameof(associeDao));
        }

        public void Configure()
        {
            // GetExecutingAssembly returns the assembly holding this code, so styleFile must name
            // a manifest resource embedded in it; if no resource matches,
            // GetManifestResourceStream returns null and that null is passed to Parse.
            Assembly assembly = Assembly.GetExecutingAssembly();

            this.styleParser.Parse(this.styleRepository, assembly.GetManifestResourceStream(this.styleFile));

            // Parsing trims the text and treats "-" as zero, so "-" and " - " both give
            // Montant.Zero. Formatting prints zero as "- " and adds a trailing space to positive
            // amounts but not to negative ones.
            this.objectConvertionManager.SetConverters<Montant>(s => ("-".Equals(s.Trim())) ? Montant.Zero : Montant.Parse(s.Trim()),
                m => (m == Montant.Zero) ? "- " : ((m > Montant.Zero) ? m.ToString("{0:#,###;(#,###);0}") + " " : m.ToString("{0:#,###;(#,###);0}")));

            this.objectConvertionManager.SetConverters<Pourcentage>(s => Pourcentage.Parse(s),
                p => p.ToString());

            // Legal entities are display-only: parsing text throws NotSupportedException, and any
            // value outside the listed cases prints "Non définie".
            this.objectConvertionManager.SetConverters<EntiteJuridique>(s => { throw new NotSupportedException(); },
                entiteJuridique =>
                {
                    // The cases compare underlying Int32 values, so a number cast to the enum
                    // still matches its named case.
                    switch ((Int32)entiteJuridique)
                    {
                        case (Int32)EntiteJuridique.Particulier_En_Affaires: return "Particulier en affaires";
                        case (Int32)EntiteJuridique.Societe_Capital_Action: return "Société à capital-action";
                        case (Int32)EntiteJuridique.Societe_Commandite: return "Société en commandite";
                        case (Int32)EntiteJuridique.Societe_Nom_Collectif: return "Société en nom collectif";
                        case (Int32)EntiteJuridique.Societe_Participation: return "Société en participation";
                        case (Int32)EntiteJuridique.OSBL: return "Organisme sans but lucratif";
                        case (Int32)EntiteJuridique.Fiducie: return "Fiducie";
                        case (Int32)EntiteJuridique.Co_Exploitation: return "Co-exploitation";
                        case (Int32)EntiteJuridique.Succession: return "Sucession";
                        default: return "Non définie";
                    }
                });

            // Director functions are display-only as well; Aucune prints an empty string so no
            // title appears, and unlisted values print "Non définie".
            this.objectConvertionManager.SetConverters<AdministrateurFonctions>(s => { throw new NotSupportedException(); },
                fonctions =>
                {
                    switch ((Int32)fonctions)
                    {
                        case (Int32)AdministrateurFonctions.Administrateur: return "Administrateur";
                        case (Int32)AdministrateurFonctions.Aucune: return string.Empty;
                        case (Int32)AdministrateurFonctions.Autre: return "Autre";
                        case (Int32)AdministrateurFonctions.President: return "Président";
                        case (Int32)AdministrateurFonctions.Secretaire: return "Secrétaire";
                        case (Int32)AdministrateurFonctions.Tresorier: return "Trésorier";
                        case (Int32)AdministrateurFonctions.VicePresident: return "Vice-président";

                        default: return "Non définie";
                    }
                });

            // Each registered function maps an object of that type to its string key: integers
            // through ToString, strings unchanged, lines by NoLigne and sub-lines by
            // NoLigneUnique.
            this.identifierProvider.Add<Int32>(i => i.ToString());
            this.identifierProvider.Add<String>(s => s);
            this.identifierProvider.Add<ILigne>(l => l.NoLigne);
            this.identifierProvider.Add<ISousLigne>(l => l.NoLigneUnique);
            this.identifierProvider.Add<ColonnesWrapper>(c => c.Identifier);
            // A partner's key is its id from associeDao, fetched each time a key is requested.
            this.identifierProvider.Add<IAssocie>(a => associeDao.GetId(a).ToString());
            // A fiscal asset takes the NoLigneUnique of its Comptable counterpart, so both resolve
            // to the same identifier.
            this.identifierProvider.Add<ImmoFiscale>(i => i.Comptable.NoLigneUnique);
        }
    }
}
