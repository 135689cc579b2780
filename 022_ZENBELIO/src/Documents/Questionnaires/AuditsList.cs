/*
 * Serves a fixed catalogue of audit form templates, keyed by file name. One method lists the names
 * for display, one returns a form's template bytes, and one returns a readable title. A caller
 * takes a string from GetNames and passes it back to GetResource or GetName. Both lookups match
 * the whole string exactly and case-sensitively, with no trimming or path handling. The list also
 * holds "---" separator strings that neither lookup knows, so those give null bytes and an empty
 * title. No state is shared between calls, and the three methods agree only because the same
 * literal keys are repeated in each, so adding or renaming a form means editing all three
 * together.
 */
using System;
using System.Collections;

namespace ZENBELIO.Documents.Questionnaires
{
    /// <summary>
    /// Static class with no fields, so nothing has to be initialised before a call and the methods
    /// can be called in any order. Its one outside dependency is the Audits type, whose byte[]
    /// members GetResource returns.
    /// </summary>
    public static class AuditsList
    {
        /// <summary>
        /// Builds a new ArrayList on every call, so a caller may sort, filter or remove entries
        /// from its copy without changing what the next call returns. Entries are stored as object,
        /// so consumers cast them back to string. The list order is the display order, and six
        /// "---" entries split it into seven groups: the main A-series forms, the names with c
        /// before the extension, the two-letter-prefix names, the three-letter-prefix names, the
        /// names ending in OSBL, those ending in cOSBL, and a last OSBL group.
        /// </summary>
        public static ArrayList GetNames()
        {
            // Every entry other than "---" ends in .doc or .xls and has a matching case in both
            // GetResource and GetName. A name added here without those two cases would still
            // appear in the list, but it would load null bytes and show an empty title. The order
            // here is independent of the order of the switch cases below; for example, A545c comes
            // before A540c here but after it in both switches.
            return new ArrayList
            {
                "A000.doc",
                "A001.doc",
                "A100.doc",
                "A310.doc",
                "A320.doc",
                "A330.doc",
                "A335.doc",
                "A340.doc",
                "A370.doc",
                "A405.doc",
                "A408.doc",
                "A410.doc",
                "A420.doc",
                "A426.doc",
                "A428.doc",
                "A430.doc",
                "A436.doc",
                "A437.doc",
                "A440.doc",
                "A445.xls",
                "A450.xls",
                "A451.xls",
                "A500.doc",
                "A501.xls",
                "A505.doc",
                "A506.doc",
                "A507.doc",
                "A508.doc",
                "A509.doc",
                "A510.doc",
                "A513.xls",
                "A514.doc",
                "A515.doc",
                "A520.xls",
                "A522.xls",
                "A525.doc",
                "A530.doc",
                "A531.doc",
                "A540.xls",
                "A545.xls",
                "A550.xls",
                "A555.xls",
                "A560.xls",
                "A565.doc",
                "A570.xls",
                "A575.doc",
                "A582.xls",
                "A590-1NEF.doc",
                "A590-2NA.xls",
                "A590-anterieur.xls",
                "A605.doc",
                "A606.doc",
                "A608.doc",
                "A610.doc",
                "A614.doc",
                "A615.doc",
                "A618.doc",
                "A620.doc",
                "A625.doc",
                "A630.doc",
                "A635.doc",
                "A637.xls",
                "A645.doc",
                "A650.doc",
                "A655.xls",
                "A666.doc",
                "A670.doc",
                "A675.doc",
                "A680.doc",
                "A705.doc",
                "A720.doc",
                "A730.doc",
                "A735.doc",
                "---",
                "A001c.doc",
                "A405c.doc",
                "A410c.doc",
                "A420c.doc",
                "A426c.doc",
                "A430c.doc",
                "A436c.doc",
                "A505c.doc",
                "A510c.doc",
                "A520c.xls",
                "A545c.xls",
                "A540c.xls",
                "A522c.xls",
                "A530c.doc",
                "A550c.xls",
                "A555c.xls",
                "A560c.xls",
                "A605c.doc",
                "---",
                "AA100.doc",
                "AA110.doc",
                "AA115.doc",
                "AB100.doc",
                "AC100.doc",
                "AC110.doc",
                "AD100.doc",
                "AD110.doc",
                "AE100.doc",
                "AL100.doc",
                "AN100.doc",
                "AU100.doc",
                "AW100.doc",
                "---",
                "AAA100.doc",
                "ABB100.doc",
                "ACC100.doc",
                "ACC110.doc",
                "AFF100.doc",
                "AGG100.doc",
                "AKK100.doc",
                "AUU100.doc",
                "AUU110.doc",
                "---",
                "A001OSBL.doc",
                "A510OSBL.doc",
                "A545OSBL.xls",
                "A550OSBL.xls",
                "A681OSBL.doc",
                "A705OSBL.doc",
                "---",
                "A510cOSBL.doc",
                "A550cOSBL.xls",
                "A545cOSBL.xls",
                "---",
                "AC100OSBL.doc",
                "AU100OSBL.doc",
                "AMM100OSBL.doc",
                "ATT100OSBL.doc"
            };
        }

        /// <summary>
        /// Maps a listed file name to the template bytes held by the Audits member of the same
        /// spelling. A switch on a string uses ordinary string equality, which is ordinal and
        /// case-sensitive. So "A000.doc" matches, but "a000.doc", "A000.DOC", " A000.doc" and
        /// "forms/A000.doc" do not. Any name without a case, including the "---" separators and a
        /// null argument, returns null, so callers must check the result before saving or opening
        /// it.
        /// </summary>
        public static byte[] GetResource(string fileName)
        {
            // Starts as null because the switch has no default branch: an unmatched name simply
            // skips every case and reaches the return with this value, instead of throwing.
            byte[] bytes = null;

            // Each case label is a distinct literal, so at most one case can run. The order of the
            // cases has no effect on the result, so a new case can be inserted anywhere.
            switch (fileName)
            {
                // Example: GetResource("A000.doc") enters this case, stores the value of
                // Audits.A000, leaves the switch at break and returns that value. Whether that
                // value can itself be null depends on Audits, not on this method.
                case "A000.doc":
                    bytes = Audits.A000;
                    break;
                case "A001.doc":
                    bytes = Audits.A001;
                    break;
                case "A100.doc":
                    bytes = Audits.A100;
                    break;
                case "A310.doc":
                    bytes = Audits.A310;
                    break;
                case "A320.doc":
                    bytes = Audits.A320;
                    break;
                case "A330.doc":
                    bytes = Audits.A330;
                    break;
                case "A335.doc":
                    bytes = Audits.A335;
                    break;
                case "A340.doc":
                    bytes = Audits.A340;
                    break;
                case "A370.doc":
                    bytes = Audits.A370;
                    break;
                case "A405.doc":
                    bytes = Audits.A405;
                    break;
                case "A408.doc":
                    bytes = Audits.A408;
                    break;
                case "A410.doc":
                    bytes = Audits.A410;
                    break;
                case "A420.doc":
                    bytes = Audits.A420;
                    break;
                case "A426.doc":
                    bytes = Audits.A426;
                    break;
                case "A428.doc":
                    bytes = Audits.A428;
                    break;
                case "A430.doc":
                    bytes = Audits.A430;
                    break;
                case "A436.doc":
                    bytes = Audits.A436;
                    break;
                case "A437.doc":
                    bytes = Audits.A437;
                    break;
                case "A440.doc":
                    bytes = Audits.A440;
                    break;
                // The extension is part of the key. This form can be reached only as "A445.xls";
                // asking for "A445.doc" finds no case and returns null.
                case "A445.xls":
                    bytes = Audits.A445;
                    break;
                case "A450.xls":
                    bytes = Audits.A450;
                    break;
                case "A451.xls":
                    bytes = Audits.A451;
                    break;
                case "A500.doc":
                    bytes = Audits.A500;
                    break;
                // Neighbouring codes can differ in extension ("A500.doc" just above, "A501.xls"
                // here), so each key must be copied exactly as it appears in GetNames rather than
                // inferred from its number.
                case "A501.xls":
                    bytes = Audits.A501;
                    break;
                case "A505.doc":
                    bytes = Audits.A505;
                    break;
                case "A506.doc":
                    bytes = Audits.A506;
                    break;
                case "A507.doc":
                    bytes = Audits.A507;
                    break;
                case "A508.doc":
                    bytes = Audits.A508;
                    break;
                case "A509.doc":
                    bytes = Audits.A509;
                    break;
                case "A510.doc":
                    bytes = Audits.A510;
                    break;
                case "A513.xls":
                    bytes = Audits.A513;
                    break;
                case "A514.doc":
                    bytes = Audits.A514;
                    break;
                case "A515.doc":
                    bytes = Audits.A515;
                    break;
                case "A520.xls":
                    bytes = Audits.A520;
                    break;
                case "A522.xls":
                    bytes = Audits.A522;
                    break;
                case "A525.doc":
                    bytes = Audits.A525;
                    break;
                case "A530.doc":
                    bytes = Audits.A530;
                    break;
                case "A531.doc":
                    bytes = Audits.A531;
                    break;
                case "A540.xls":
                    bytes = Audits.A540;
                    break;
                case "A545.xls":
                    bytes = Audits.A545;
                    break;
                case "A550.xls":
                    bytes = Audits.A550;
                    break;
                case "A555.xls":
                    bytes = Audits.A555;
                    break;
                case "A560.xls":
                    bytes = Audits.A560;
                    break;
                case "A565.doc":
                    bytes = Audits.A565;
                    break;
                case "A570.xls":
                    bytes = Audits.A570;
                    break;
                case "A575.doc":
                    bytes = Audits.A575;
                    break;
                case "A582.xls":
                    bytes = Audits.A582;
                    break;
                // Hyphens cannot appear in a C# identifier. So the three A590 names map to members
                // spelled with underscores (A590_1_NEF, A590_2_NA, A590_anterieur), while every
                // other case uses the file name minus its extension as the member name. A rename
                // of these keys has to keep the two spellings paired by hand.
                case "A590-1NEF.doc":
                    bytes = Audits.A590_1_NEF;
                    break;
                case "A590-2NA.xls":
                    bytes = Audits.A590_2_NA;
                    break;
                case "A590-anterieur.xls":
                    bytes = Audits.A590_anterieur;
                    break;
                case "A605.doc":
                    bytes = Audits.A605;
                    break;
                case "A606.doc":
                    bytes = Audits.A606;
                    break;
                case "A608.doc":
                    bytes = Audits.A608;
                    break;
                case "A610.doc":
                    bytes = Audits.A610;
                    break;
                case "A614.doc":
                    bytes = Audits.A614;
                    break;
                case "A615.doc":
                    bytes = Audits.A615;
                    break;
                case "A618.doc":
                    bytes = Audits.A618;
                    break;
                case "A620.doc":
                    bytes = Audits.A620;
                    break;
                case "A625.doc":
                    bytes = Audits.A625;
                    break;
                case "A630.doc":
                    bytes = Audits.A630;
                    break;
                case "A635.doc":
                    bytes = Audits.A635;
                    break;
                case "A637.xls":
                    bytes = Audits.A637;
                    break;
                case "A645.doc":
                    bytes = Audits.A645;
                    break;
                case "A650.doc":
                    bytes = Audits.A650;
                    break;
                case "A655.xls":
                    bytes = Audits.A655;
                    break;
                case "A666.doc":
                    bytes = Audits.A666;
                    break;
                case "A670.doc":
                    bytes = Audits.A670;
                    break;
                case "A675.doc":
                    bytes = Audits.A675;
                    break;
                case "A680.doc":
                    bytes = Audits.A680;
                    break;
                case "A705.doc":
                    bytes = Audits.A705;
                    break;
                case "A720.doc":
                    bytes = Audits.A720;
                    break;
                case "A730.doc":
                    bytes = Audits.A730;
                    break;
                case "A735.doc":
                    bytes = Audits.A735;
                    break;
                // Names with c before the extension are keys of their own, mapped to their own
                // Audits members. No case strips the suffix, so "A001c.doc" and "A001.doc" return
                // different members, and a missing c case never falls back to the plain form.
                case "A001c.doc":
                    bytes = Audits.A001c;
                    break;
                case "A405c.doc":
                    bytes = Audits.A405c;
                    break;
                case "A410c.doc":
                    bytes = Audits.A410c;
                    break;
                case "A420c.doc":
                    bytes = Audits.A420c;
                    break;
                case "A426c.doc":
                    bytes = Audits.A426c;
                    break;
                case "A430c.doc":
                    bytes = Audits.A430c;
                    break;
                case "A436c.doc":
                    bytes = Audits.A436c;
                    break;
                case "A505c.doc":
                    bytes = Audits.A505c;
                    break;
                case "A510c.doc":
                    bytes = Audits.A510c;
                    break;
                case "A520c.xls":
                    bytes = Audits.A520c;
                    break;
                case "A522c.xls":
                    bytes = Audits.A522c;
                    break;
                case "A530c.doc":
                    bytes = Audits.A530c;
                    break;
                case "A540c.xls":
                    bytes = Audits.A540c;
                    break;
                case "A545c.xls":
                    bytes = Audits.A545c;
                    break;
                case "A550c.xls":
                    bytes = Audits.A550c;
                    break;
                case "A555c.xls":
                    bytes = Audits.A555c;
                    break;
                case "A560c.xls":
                    bytes = Audits.A560c;
                    break;
                case "A605c.doc":
                    bytes = Audits.A605c;
                    break;
                // These names begin with the same letters as the A-series codes, but matching is
                // on the complete string. So "AA100.doc" never reaches the "A100.doc" case, and
                // "AA100" without an extension matches nothing.
                case "AA100.doc":
                    bytes = Audits.AA100;
                    break;
                case "AA110.doc":
                    bytes = Audits.AA110;
                    break;
                case "AA115.doc":
                    bytes = Audits.AA115;
                    break;
                case "AB100.doc":
                    bytes = Audits.AB100;
                    break;
                case "AC100.doc":
                    bytes = Audits.AC100;
                    break;
                case "AC110.doc":
                    bytes = Audits.AC110;
                    break;
                case "AD100.doc":
                    bytes = Audits.AD100;
                    break;
                case "AD110.doc":
                    bytes = Audits.AD110;
                    break;
                case "AE100.doc":
                    bytes = Audits.AE100;
                    break;
                case "AL100.doc":
                    bytes = Audits.AL100;
                    break;
                case "AN100.doc":
                    bytes = Audits.AN100;
                    break;
                case "AU100.doc":
                    bytes = Audits.AU100;
                    break;
                case "AW100.doc":
                    bytes = Audits.AW100;
                    break;
                // Likewise, "AAA100.doc" is a separate key from "AA100.doc". A shared prefix has
                // no effect because the switch compares whole strings.
                case "AAA100.doc":
                    bytes = Audits.AAA100;
                    break;
                case "ABB100.doc":
                    bytes = Audits.ABB100;
                    break;
                case "ACC100.doc":
                    bytes = Audits.ACC100;
                    break;
                case "ACC110.doc":
                    bytes = Audits.ACC110;
                    break;
                case "AFF100.doc":
                    bytes = Audits.AFF100;
                    break;
                case "AGG100.doc":
                    bytes = Audits.AGG100;
                    break;
                case "AKK100.doc":
                    bytes = Audits.AKK100;
                    break;
                case "AUU100.doc":
                    bytes = Audits.AUU100;
                    break;
                case "AUU110.doc":
                    bytes = Audits.AUU110;
                    break;
                // Names ending in OSBL map to members with the same suffix, so "A510OSBL.doc"
                // returns Audits.A510OSBL and never Audits.A510.
                case "A001OSBL.doc":
                    bytes = Audits.A001OSBL;
                    break;
                case "A510OSBL.doc":
                    bytes = Audits.A510OSBL;
                    break;
                case "A545OSBL.xls":
                    bytes = Audits.A545OSBL;
                    break;
                case "A550OSBL.xls":
                    bytes = Audits.A550OSBL;
                    break;
                // No "A681.doc" exists in the list or in this switch, so this form is reachable
                // only under its OSBL key.
                case "A681OSBL.doc":
                    bytes = Audits.A681OSBL;
                    break;
                case "A705OSBL.doc":
                    bytes = Audits.A705OSBL;
                    break;
                // Where both c and OSBL appear, the key carries them in that order, so
                // "A510OSBLc.doc" finds no case and returns null. This group is listed here as
                // A545cOSBL then A550cOSBL, the reverse of GetNames, which has no effect on the
                // result.
                case "A510cOSBL.doc":
                    bytes = Audits.A510cOSBL;
                    break;
                case "A545cOSBL.xls":
                    bytes = Audits.A545cOSBL;
                    break;
                case "A550cOSBL.xls":
                    bytes = Audits.A550cOSBL;
                    break;
                // This name has a plain counterpart, "AC100.doc", which maps to a different member
                // (Audits.AC100). The two keys are never interchangeable.
                case "AC100OSBL.doc":
                    bytes = Audits.AC100OSBL;
                    break;
                case "AU100OSBL.doc":
                    bytes = Audits.AU100OSBL;
                    break;
                // Neither this name nor the next has a counterpart without the OSBL suffix
                // anywhere in this class.
                case "AMM100OSBL.doc":
                    bytes = Audits.AMM100OSBL;
                    break;
                case "ATT100OSBL.doc":
                    bytes = Audits.ATT100OSBL;
                    break;
            }

            // The method makes no copy. Whatever array the matching Audits member supplies is
            // handed straight to the caller, or null if no case matched.
            return bytes;
        }

        /// <summary>
        /// Returns the display title for a listed file name. Each title is the file name without
        /// its extension, then " - ", then a description; for example, "A420.doc" gives "A420 -
        /// Seuil de signification". Matching is the same exact, case-sensitive comparison as in
        /// GetResource, but an unmatched name gives "" rather than null.
        /// </summary>
        public static string GetName(string fileName)
        {
            // Empty rather than null, so for "---", an unknown name or null input this returns ""
            // where GetResource returns null. Code that calls both must test each result in its
            // own way, for example with string.IsNullOrEmpty for the title and a null check for
            // the bytes.
            var name = "";

            // The keys here mirror those of GetResource, so any name that loads bytes also has a
            // title. A key edited in one switch but not the other breaks that pairing without a
            // compile error, and the mismatch only shows up at run time as null bytes or an empty
            // title.
            switch (fileName)
            {
                // Example: GetName("A000.doc") sets name here and returns the title starting "A000
                // - ". GetName("A000"), without the extension, matches no case and returns "".
                case "A000.doc":
                    name = "A000 - Liste des principaux formulaires de mission d’audit";
                    break;
                case "A001.doc":
                    name = "A001 - Exemple d’index d’un dossier de mission d’audit";
                    break;
                case "A100.doc":
                    name = "A100 - Transmission du rapport";
                    break;
                case "A310.doc":
                    name = "A310 - Liste de contrôle — Achèvement de la mission d’audit";
                    break;
                case "A320.doc":
                    name = "A320 - Notes sur les décisions significatives d’audit";
                    break;
                case "A330.doc":
                    name = "A330 - Feuille de travail — Constatations découlant de l’audit et questions à discuter";
                    break;
                case "A335.doc":
                    name = "A335 - Liste des anomalies détectées";
                    break;
                case "A340.doc":
                    // Long titles wrap onto the next line only for layout. The value is still a
                    // single string literal with no line break inside it.
                    name =
                        "A340 - Feuille de travail — Questions à communiquer à la direction et aux responsables de la gouvernance";
                    break;
                case "A370.doc":
                    name = "A370 - Feuille de travail — Questions à examiner ultérieurement";
                    break;
                case "A405.doc":
                    name = "A405 - Nouvelle mission — Acceptation";
                    break;
                case "A408.doc":
                    name = "A408 - Mission d’audit initiale — Soldes d’ouverture";
                    break;
                case "A410.doc":
                    name = "A410 - Mission récurrente — Maintien";
                    break;
                case "A420.doc":
                    name = "A420 - Seuil de signification";
                    break;
                case "A426.doc":
                    name = "A426 - Planification des procédures d’évaluation des risques";
                    break;
                case "A428.doc":
                    name = "A428 - Feuille de travail — Sélection d’un expert choisi par l’auditeur";
                    break;
                case "A430.doc":
                    name = "A430 - Stratégie générale d’audit";
                    break;
                case "A436.doc":
                    name = "A436 - Entretiens de planification entre les membres de l’équipe de mission";
                    break;
                case "A437.doc":
                    name = "A437 - Feuille de travail — Scénarios de fraudes";
                    break;
                case "A440.doc":
                    name = "A440 - Feuille de travail — Informations/analyses demandées à la direction";
                    break;
                // Titles never include the extension. So a list built only from GetName cannot
                // show which forms are .xls and which are .doc; that information is only in the
                // key.
                case "A445.xls":
                    name = "A445 - Planification de l’audit d’états financiers de groupe";
                    break;
                case "A450.xls":
                    name = "A450 - Feuille de travail — Budget de temps";
                    break;
                case "A451.xls":
                    name = "A451 - Feuille de travail — Budget détaillé";
                    break;
                case "A500.doc":
                    name = "A500 - Observation et procédures analytiques";
                    break;
                case "A501.xls":
                    name = "A501 - Feuille de travail — Procédures analytiques préliminaires";
                    break;
                case "A505.doc":
                    name = "A505 - Demandes d’informations adressées à la direction et à d’autres instances";
                    break;
                case "A506.doc":
                    name = "A506 - Feuille de travail — Identification des risques de fraude";
                    break;
                case "A507.doc":
                    name =
                        "A507 - Feuille de travail — Procès-verbaux des réunions des responsables de la gouvernance";
                    break;
                case "A508.doc":
                    name =
                        "A508 - Feuille de travail — Liste des facteurs de risque et des réponses possibles de la direction";
                    break;
                case "A509.doc":
                    name =
                        "A509 - Feuille de travail — Notes sur les réunions avec la direction et d’autres instances";
                    break;
                case "A510.doc":
                    name = "A510 - Compréhension de l’entité aux fins de l’identification des risques";
                    break;
                case "A513.xls":
                    name = "A513 - Compréhension des estimations comptables";
                    break;
                case "A514.doc":
                    name = "A514 - Feuille de travail — Dénouement des estimations comptables de la période précédente";
                    break;
                case "A515.doc":
                    name = "A515 - Compréhension des parties liées";
                    break;
                case "A520.xls":
                    name = "A520 - Registre des risques — Spécifiques à l’entité — Risques d’entreprise / d’exploitation";
                    break;
                case "A522.xls":
                    name = "A522 - Registre des risques — Spécifiques à l’entité — Risques de fraude";
                    break;
                case "A525.doc":
                    name = "A525 - Continuité de l’exploitation — Identification des événements et situations";
                    break;
                case "A530.doc":
                    name = "A530 - Contrôles et risques généralisés (au niveau de l’entité)";
                    break;
                case "A531.doc":
                    name = "A531 - Feuille de travail — Liste des contrôles généralisés (au niveau de l’entité)";
                    break;
                case "A540.xls":
                    name = "A540 - Conception / mise en place des contrôles — [Vierge]";
                    break;
                case "A545.xls":
                    name = "A545 - Conception / mise en place des contrôles — Produits, débiteurs, encaissements";
                    break;
                case "A550.xls":
                    name = "A550 - Conception / mise en place des contrôles — Achats, créditeurs, décaissements";
                    break;
                case "A555.xls":
                    name = "A555 - Conception / mise en place des contrôles — Paie";
                    break;
                case "A560.xls":
                    name = "A560 - Conception / mise en place des contrôles — Information financière";
                    break;
                case "A565.doc":
                    name =
                        "A565 - Feuille de travail — Mise en place des contrôles — Contrôles au niveau des processus opérationnels";
                    break;
                case "A570.xls":
                    name = "A570 - Feuille de travail — Documentation et mise en place des contrôles internes";
                    break;
                case "A575.doc":
                    name = "A575 - Feuille de travail — Déficiences du contrôle interne relevées";
                    break;
                case "A582.xls":
                    name = "A582 - Feuille de travail — Répertoire des activités de contrôle habituelles";
                    break;
                // The title keeps the hyphenated code exactly as in the file name ("A590-1NEF").
                // Only GetResource needs the underscore spelling, for the member it reads.
                case "A590-1NEF.doc":
                    name =
                        "A590-1NEF - Feuille de travail — Évaluation des risques au niveau des états financiers";
                    break;
                case "A590-2NA.xls":
                    name =
                        "A590-2NA - Délimitation de l’étendue de la mission / résumé de l’évaluation des risques au niveau des assertions";
                    break;
                // The code in this title keeps the lower-case part of the key as is, giving
                // "A590-anterieur - ...".
                case "A590-anterieur.xls":
                    name =
                        "A590-anterieur - Délimitation de l’étendue des travaux / résumé de l’évaluation des risques [antérieur]";
                    break;
                case "A605.doc":
                    name = "A605 - Réponse aux risques au niveau des états financiers";
                    break;
                case "A606.doc":
                    name = "A606 - Feuille de travail — Plan de mission — [Vierge]";
                    break;
                case "A608.doc":
                    name = "A608 - Feuille de travail — Procédures d’audit complémentaires — [Vierge]";
                    break;
                case "A610.doc":
                    name = "A610 - Feuille de travail — Sondage — Tests de détail";
                    break;
                case "A614.doc":
                    name = "A614 - Feuille de travail — Procédures analytiques de corroboration";
                    break;
                case "A615.doc":
                    name = "A615 - Feuille de travail — Sondage — Tests des contrôles";
                    break;
                case "A618.doc":
                    name = "A618 - Feuille de travail — Tests des contrôles généralisés (au niveau de l’entité)";
                    break;
                case "A620.doc":
                    name = "A620 - Feuille de travail — Évaluation par l’auditeur des travaux d’un expert de son choix";
                    break;
                case "A625.doc":
                    name = "A625 - Feuille de travail — Évaluation de la continuité de l’exploitation";
                    break;
                case "A630.doc":
                    name = "A630 - Feuille de travail — Sommaire des confirmations externes";
                    break;
                case "A635.doc":
                    name =
                        "A635 - Feuille de travail — Estimations comptables (y compris les estimations en juste valeur)";
                    break;
                case "A637.xls":
                    name = "A637 - Feuille de travail — Vraisemblance de la taxe sur les ventes";
                    break;
                case "A645.doc":
                    name = "A645 - Procès, litiges et non-conformité";
                    break;
                case "A650.doc":
                    name = "A650 - Événements postérieurs à la date de clôture";
                    break;
                case "A655.xls":
                    name = "A655 - Feuille de travail — Procédures analytiques finales";
                    break;
                case "A666.doc":
                    name = "A666 - Feuille de travail — Opérations conclues avec des parties liées";
                    break;
                case "A670.doc":
                    name = "A670 - Utilisation d’écritures de journal";
                    break;
                case "A675.doc":
                    name = "A675 - Répertoire d’exemples de procédures d’audit";
                    break;
                case "A680.doc":
                    name = "A680 - Feuille de travail — Procédures d’audit supplémentaires (NCECF)";
                    break;
                case "A705.doc":
                    name = "A705 - Produits — Procédures d’audit";
                    break;
                case "A720.doc":
                    name = "A720 - Coût des ventes — Procédures d’audit";
                    break;
                case "A730.doc":
                    name = "A730 - Salaires — Procédures d’audit";
                    break;
                case "A735.doc":
                    name = "A735 - Autres charges — Procédures d’audit";
                    break;
                case "A001c.doc":
                    name = "A001c - Index — Formulaires d’audit condensés";
                    break;
                // From here through the end of the c group, each title repeats the description of
                // the form without the c. For example, "A405c.doc" and "A405.doc" both read "... -
                // Nouvelle mission — Acceptation", so in a list only the code prefix tells them
                // apart. A001c, just above, is the one c title whose description differs from its
                // base form.
                case "A405c.doc":
                    name = "A405c - Nouvelle mission — Acceptation";
                    break;
                case "A410c.doc":
                    name = "A410c - Mission récurrente — Maintien";
                    break;
                case "A420c.doc":
                    name = "A420c - Seuil de signification";
                    break;
                case "A426c.doc":
                    name = "A426c - Planification des procédures d’évaluation des risques";
                    break;
                case "A430c.doc":
                    name = "A430c - Stratégie générale d’audit";
                    break;
                case "A436c.doc":
                    name = "A436c - Entretiens de planification entre les membres de l’équipe de mission";
                    break;
                case "A505c.doc":
                    name = "A505c - Demandes d’informations adressées à la direction et à d’autres instances";
                    break;
                case "A510c.doc":
                    name = "A510c - Compréhension de l’entité aux fins de l’identification des risques";
                    break;
                case "A520c.xls":
                    name =
                        "A520c - Registre des risques — Spécifiques à l’entité — Risques d’entreprise / d’exploitation";
                    break;
                case "A522c.xls":
                    name = "A522c - Registre des risques — Spécifiques à l’entité — Risques de fraude";
                    break;
                case "A530c.doc":
                    name = "A530c - Contrôles et risques généralisés (au niveau de l’entité)";
                    break;
                case "A540c.xls":
                    name = "A540c - Conception / mise en place des contrôles — [Vierge]";
                    break;
                case "A545c.xls":
                    name = "A545c - Conception / mise en place des contrôles — Produits, débiteurs, encaissements";
                    break;
                case "A550c.xls":
                    name = "A550c - Conception / mise en place des contrôles — Achats, créditeurs, décaissements";
                    break;
                case "A555c.xls":
                    name = "A555c - Conception / mise en place des contrôles — Paie";
                    break;
                case "A560c.xls":
                    name = "A560c - Conception / mise en place des contrôles — Information financière";
                    break;
                case "A605c.doc":
                    name = "A605c - Réponse aux risques au niveau des états financiers";
                    break;
                // For the prefixed groups, the code in the title is the whole key minus its
                // extension, for example "AA100 - ..."; no prefix or suffix is trimmed.
                case "AA100.doc":
                    name = "AA100 - Encaisse — Procédures d’audit";
                    break;
                case "AA110.doc":
                    name = "AA110 - Procédures relatives aux rapprochements bancaires";
                    break;
                case "AA115.doc":
                    name = "AA115 - Procédures du comptage de caisse";
                    break;
                case "AB100.doc":
                    name = "AB100 - Placements (comme le placement de liquidités excédentaires) — Procédures d’audit";
                    break;
                case "AC100.doc":
                    name = "AC100 - Clients et autres débiteurs — Procédures d’audit";
                    break;
                case "AC110.doc":
                    name = "AC110 - Confirmation des comptes clients — Procédures supplémentaires";
                    break;
                case "AD100.doc":
                    name = "AD100 - Stocks — Procédures d’audit";
                    break;
                case "AD110.doc":
                    name = "AD110 - Liste de contrôle de la prise d’inventaire physique des stocks";
                    break;
                case "AE100.doc":
                    name = "AE100 - Prêts et avances à recevoir — Procédures d’audit";
                    break;
                case "AL100.doc":
                    name = "AL100 - Frais payés d’avance et autres actifs — Procédures d’audit";
                    break;
                case "AN100.doc":
                    name = "AN100 - Placements à long terme — Procédures d’audit";
                    break;
                case "AU100.doc":
                    name = "AU100 - Immobilisations corporelles — Procédures d’audit";
                    break;
                case "AW100.doc":
                    name = "AW100 - Actifs incorporels et écarts d’acquisition — Procédures d’audit";
                    break;
                case "AAA100.doc":
                    name = "AAA100 - Dette bancaire — Procédures d’audit";
                    break;
                case "ABB100.doc":
                    name = "ABB100 - Effets à payer et dette bancaire — Procédures d’audit";
                    break;
                case "ACC100.doc":
                    name = "ACC100 - Comptes fournisseurs et charges à payer — Procédures d’audit";
                    break;
                case "ACC110.doc":
                    name = "ACC110 - Liste de contrôle de la confirmation des comptes fournisseurs";
                    break;
                case "AFF100.doc":
                    name = "AFF100 - Impôts sur le résultat — Procédures d’audit";
                    break;
                case "AGG100.doc":
                    name = "AGG100 - Emprunts et avances à payer — Procédures d’audit";
                    break;
                case "AKK100.doc":
                    name = "AKK100 - Dette à long terme — Procédures d’audit";
                    break;
                case "AUU100.doc":
                    name = "AUU100 - Capitaux propres — Procédures d’audit (société de personnes)";
                    break;
                case "AUU110.doc":
                    name = "AUU110 - Capitaux propres — Procédures d’audit (société par actions)";
                    break;
                // This literal contains a \t escape, so the returned title holds a real tab
                // character between "d’audit" and "OSBL". A control that expands or drops tabs
                // will render this title differently from the others.
                case "A001OSBL.doc":
                    name = "A001OSBL - Index — Formulaires d’audit\tOSBL 001 pour les organismes sans but lucratif";
                    break;
                // The OSBL titles reuse the descriptions of their plain forms; for example,
                // "A510OSBL.doc" reads the same as "A510.doc" after the code.
                case "A510OSBL.doc":
                    name = "A510OSBL - Compréhension de l’entité aux fins de l’identification des risques";
                    break;
                case "A545OSBL.xls":
                    name = "A545OSBL - Conception / mise en place des contrôles — Produits, débiteurs, encaissements";
                    break;
                case "A550OSBL.xls":
                    name = "A550OSBL - Conception / mise en place des contrôles — Achats, créditeurs, décaissements";
                    break;
                case "A681OSBL.doc":
                    name = "A681OSBL - Feuille de travail — Procédures d’audit supplémentaires — OSBL";
                    break;
                case "A705OSBL.doc":
                    name = "A705OSBL - Produits — Procédures d’audit";
                    break;
                // The cOSBL cases here follow the GetNames order, A550cOSBL before A545cOSBL,
                // which is the reverse of GetResource. Since only the exact key matters, this
                // changes nothing.
                case "A510cOSBL.doc":
                    name = "A510cOSBL - Compréhension de l’entité aux fins de l’identification des risques";
                    break;
                case "A550cOSBL.xls":
                    name = "A550cOSBL - Conception / mise en place des contrôles — Achats, créditeurs, décaissements";
                    break;
                case "A545cOSBL.xls":
                    name = "A545cOSBL - Conception / mise en place des contrôles — Produits, débiteurs, encaissements";
                    break;
                // Same description as "AC100.doc", so again only the code prefix distinguishes the
                // two entries on screen.
                case "AC100OSBL.doc":
                    name = "AC100OSBL - Clients et autres débiteurs — Procédures d’audit";
                    break;
                case "AU100OSBL.doc":
                    name = "AU100OSBL - Immobilisations corporelles — Procédures d’audit";
                    break;
                case "AMM100OSBL.doc":
                    name = "AMM100OSBL - Apports reportés — Procédures d’audit";
                    break;
                // Last case. As with the other OSBL names, the title's code keeps the full suffix,
                // giving "ATT100OSBL - ...".
                case "ATT100OSBL.doc":
                    name = "ATT100OSBL - Actifs nets — Procédures d’audit";
                    break;
            }

            // Returns the literal chosen by the matching case, or "" when none matched. This
            // method never returns null, even for a null argument.
            return name;
        }
    }
}
