/*
 * Reads amounts and labels from the Fisc_Sommaire_Revenus state through EtatFormulas.GetCell and
 * writes them to a text file as key;"value" lines. Export has GetValues clear and refill the
 * shared output list, then writes that list to disk in code page 1252, so the file reflects only
 * the latest call. GetValues walks the Ajouts rows and then the Deductions rows in a fixed order.
 * Missing or zero cells produce no line, some pairs of rows are summed into one key, and labelled
 * entries write a label line before their amount line. The client's NatureActivites decides
 * whether one Ajouts row is exported at all.
 */
using ZENBELIO.Core.Documents;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Documents.Etats;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZENBELIO.Core.ImportExport.Export.IGRF
{
    public class T2AnnexeExport
    {
        /// <summary>
        /// Each output line is a key, a semicolon, then the value in double quotes; for example
        /// Ligne601 with its fixed label gives FDONE.Ttwone69;"Contribution FADQ encaissée".
        /// </summary>
        private const string LineFormat = "{0};\"{1}\"";
        /// <summary>
        /// Custom numeric format passed to Montant.ToString for every amount written, with separate
        /// sections for positive and negative values; zero amounts are filtered out before they
        /// reach it.
        /// </summary>
        private const string MontantFormat = "#;-#;;";

        /// <summary>
        /// Each constant is the first field of one output line; GetValues ties each key to one row,
        /// or one summed pair of rows, of the state.
        /// </summary>
        private const string Ligne103 = "FDONE.Ttwone13";

        private const string Ligne121 = "FDONE.Ttwone20";
        private const string Ligne123 = "FDONE.Ttwone149";

        private const string Ligne201 = "FDONE.Ttwone159";
        private const string Ligne202 = "FDONE.Ttwone160";
        private const string Ligne203 = "FDONE.Ttwone161";

        private const string Ligne224 = "FDONE.Ttwone182";
        private const string Ligne229 = "FDONE.Ttwone186";

        /// <summary>
        /// Label-and-amount keys come in pairs: the 601 key carries a label line and the 291 key
        /// its amount, and 602/292, 701/391 and 702/392 follow the same pattern.
        /// </summary>
        private const string Ligne291 = "FDONE.Ttwone27";
        private const string Ligne601 = "FDONE.Ttwone69";

        private const string Ligne292 = "FDONE.Ttwone28";
        private const string Ligne602 = "FDONE.Ttwone70";

        private const string Ligne300 = "FDONE.Ttwone194";
        private const string Ligne301 = "FDONE.Ttwone195";
        private const string Ligne302 = "FDONE.Ttwone196";

        private const string Ligne309 = "FDONE.Ttwone203";
        private const string Ligne313 = "FDONE.Ttwone207";

        private const string Ligne391 = "FDONE.Ttwone49";
        private const string Ligne701 = "FDONE.Ttwone77";

        private const string Ligne392 = "FDONE.Ttwone50";
        private const string Ligne702 = "FDONE.Ttwone78";

        private readonly EtatFormulas                       etats;
        private readonly IEntrepriseClientManager           entrepriseClientManager;
        /// <summary>
        /// Shared between Export and GetValues; it holds the lines in the exact order they are
        /// written to the file.
        /// </summary>
        private List<string>                                output;

        /// <summary>
        /// Both dependencies are required, and a null one throws ArgumentNullException at
        /// construction rather than failing later inside GetValues.
        /// </summary>
        public T2AnnexeExport(EtatFormulas _etats, 
                              IEntrepriseClientManager _entrepriseClientManager)
        {
            if (_etats == null) throw new ArgumentNullException("etats");
            if (_entrepriseClientManager == null) throw new ArgumentNullException("entrepriseClientManager");

            etats                           = _etats;
            entrepriseClientManager         = _entrepriseClientManager;
            output                          = new List<string>();
        }

        public void Export(string outputFile)
        {
            // A null path and an empty path both throw ArgumentNullException before any state is
            // read.
            if (string.IsNullOrEmpty(outputFile)) throw new ArgumentNullException("outputFile");

            // Must run before the write, because it clears and refills output; two Export calls
            // therefore write two independent snapshots instead of accumulating lines.
            GetValues();

            // WriteAllLines creates or overwrites the file, and code page 1252 stores accented
            // characters, such as those in the fixed labels, as single bytes.
            File.WriteAllLines(outputFile, output.ToArray(), Encoding.GetEncoding(1252));
        }

        private void GetValues()
        {
            // These locals are reused by every block below. Each block resets montant to Zero
            // first, so a value from the previous row cannot leak into the next sum.
            Data.Types.Montant 	    montant;
            string 		            libelle;
            ICell 		            celll = null;

            // Clearing here keeps the list limited to the current export.
            output.Clear();

            // Sommaire des revenus (les lignes sont dans l'ordre)

            // Dans les ajouts
            montant      = Data.Types.Montant.Zero;

            // The file always starts with an empty line, even when no amount is exported.
            output.Add("");
            // GetCell addresses a cell by state, section, row and column; a null result is treated
            // as an absent row and its key is skipped.
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Interets Penalite Impots", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
                // Zero amounts are never written, so the file lists only keys that carry a value.
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne103, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;

            // This row is exported only when the client's NatureActivites is Entreprise; any other
            // nature never produces a Ligne121 line.
            if (entrepriseClientManager.EntrepriseClient.NatureActivites == Data.Entreprises.Clients.NatureActivites.Entreprise)
            {
                celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Frais Repas Representation", "Federal");

                if (celll != null)
                {
                    montant = celll.GetValue<Data.Types.Montant>();
                    if (montant != Data.Types.Montant.Zero)
                    {
                        output.Add(string.Format(LineFormat, Ligne121, montant.ToString(MontantFormat)));
                    }
                }
            }

            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Prime Assurance Non Deductible", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne123, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Crediteurs Fin", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne201, montant.ToString(MontantFormat)));
                }
            }

            // Start of a summed pair: the first row's amount is loaded here and the second row's
            // amount is added below.
            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Debiteur Debut", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
            }

            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Frais Payes Debut", "Federal");
            // The block runs if the second cell exists or the first already holds a nonzero
            // amount, and it writes only a nonzero total. For example, Debiteur Debut 400 with no
            // Frais Payes Debut cell writes 400, while 400 plus -400 writes nothing.
            if ((celll != null) || (montant != Data.Types.Montant.Zero))
            {
                if (celll != null)
                    montant += celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne202, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Stocks Debut", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
            }

            // Same summed-pair rule: Stocks Debut plus Troupeau Debut go out under Ligne203.
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Troupeau Debut", "Federal");
            if ((celll != null) || (montant != Data.Types.Montant.Zero))
            {
                if (celll != null)
                    montant += celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne203, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Rajustement Stocks Obligatoire", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne224, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Rajustement Stocks Facultatif", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne229, montant.ToString(MontantFormat)));
                }
            }

            // Contribution Agri and Contribution FADQ are summed into one amount under a fixed
            // label.
            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Contribution Agri", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
            }

            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Contribution FADQ", "Federal");
            if ((celll != null) || (montant != Data.Types.Montant.Zero))
            {
                // The label is fixed rather than read from the state. It is written under Ligne601
                // just before the summed amount under Ligne291, and neither line appears when the
                // total is zero.
                libelle = "Contribution FADQ encaissée";
                if (celll != null)
                    montant += celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne601, libelle));
                    output.Add(string.Format(LineFormat, Ligne291, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            // The label comes from the row's Libelle column. Both the label cell and the Federal
            // cell must exist, and both lines are written, label first, only when the amount is
            // nonzero and the label is non-empty.
            ICell celllLib = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Ristournes", "Libelle");
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Ristournes", "Federal");
            if ((celll != null) && (celllLib != null))
            {
                libelle = celllLib.GetValue<string>();
                montant = celll.GetValue<Data.Types.Montant>();
                if ((montant != Data.Types.Montant.Zero) && (!string.IsNullOrEmpty(libelle)))
                {
                    output.Add(string.Format(LineFormat, Ligne602, libelle));
                    output.Add(string.Format(LineFormat, Ligne292, montant.ToString(MontantFormat)));
                }
            }

            // Dans les deductions
            montant = Data.Types.Montant.Zero;
            // The Deductions section mirrors Ajouts with single rows, summed pairs and labelled
            // entries, each under its own key.
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Crediteurs Debut", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne300, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Debiteur Fin", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
            }

            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Frais Payes Fin", "Federal");
            // Summed pair: Debiteur Fin plus Frais Payes Fin go under Ligne301, following the same
            // existence and nonzero rules as the Ajouts pairs.
            if ((celll != null) || (montant != Data.Types.Montant.Zero))
            {
                if (celll != null)
                    montant += celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne301, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Stocks Fin", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
            }

            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Troupeau Fin", "Federal");
            // Stocks Fin plus Troupeau Fin go under Ligne302; a missing Troupeau Fin cell still
            // lets a nonzero Stocks Fin amount through.
            if ((celll != null) || (montant != Data.Types.Montant.Zero))
            {
                if (celll != null)
                    montant += celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne302, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            // Single-row entries like this one write their amount only when the cell exists and is
            // nonzero.
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Rajustement Stocks Obligatoire", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne309, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Rajustement Stocks Facultatif", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne313, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            // Here the FADQ row is read first and the Agri row is added second, the reverse of the
            // Ajouts order; because the two amounts are summed, the order does not change the
            // total.
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Contribution FADQ", "Federal");
            if (celll != null)
            {
                montant = celll.GetValue<Data.Types.Montant>();
            }

            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Contribution Agri", "Federal");
            if ((celll != null) || (montant != Data.Types.Montant.Zero))
            {
                // Fixed label written under Ligne701, immediately before the summed amount under
                // Ligne391.
                libelle = "Contribution FADQ non encaissée";
                if (celll != null)
                    montant += celll.GetValue<Data.Types.Montant>();
                if (montant != Data.Types.Montant.Zero)
                {
                    output.Add(string.Format(LineFormat, Ligne701, libelle));
                    output.Add(string.Format(LineFormat, Ligne391, montant.ToString(MontantFormat)));
                }
            }

            montant = Data.Types.Montant.Zero;
            // Same label-and-amount rule as the Ajouts Ristournes entry, using the Deductions
            // Ristournes row and the keys Ligne702 and Ligne392.
            celllLib = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Deductions Ristournes", "Libelle");
            celll = etats.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Deductions Ristournes", "Federal");
            if ((celll != null) && (celllLib != null))
            {
                libelle = celllLib.GetValue<string>();
                montant = celll.GetValue<Data.Types.Montant>();
                if ((montant != Data.Types.Montant.Zero) && (!string.IsNullOrEmpty(libelle)))
                {
                    output.Add(string.Format(LineFormat, Ligne702, libelle));
                    output.Add(string.Format(LineFormat, Ligne392, montant.ToString(MontantFormat)));
                }
            }
        }
    }
}
