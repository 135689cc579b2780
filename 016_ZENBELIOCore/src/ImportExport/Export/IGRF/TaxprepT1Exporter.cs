/*
 * Builds semicolon-separated export files from an embedded XML field definition, filling the
 * fields with worksheet sub-line amounts, state cells, owner data and federal and provincial
 * depreciation schedules. The public Export loads the definition into fields and the per-category
 * templates, then runs the private Export once per output file. Each run calls Initialize to clone
 * fields into formModel, then each Export step writes values through SetFieldValue, which moves a
 * field from formModel into usedFields and sets or accumulates its value. Amount fields left
 * unfilled are written as zero, and every field in usedFields becomes one or two lines in an
 * ISO-8859-1 file. The static Etat must be assigned before any export runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Data.Coordonnees.Adresses;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
namespace ZENBELIO.Core.ImportExport.Export.IGRF
{
    /// <summary>
    /// All working collections are instance fields shared by every step of an export, so calls on
    /// one instance must not overlap. ReadDefinition rebuilds the definition and Initialize resets
    /// the per-file state, so one instance can run Export repeatedly.
    /// </summary>
    public class TaxprepT1Exporter
    {
        /// <summary>
        /// Supplies the federal and provincial depreciation schedules that ExportCedulesFiscales
        /// pairs item by item.
        /// </summary>
        private readonly IFiscalManager fiscalManager;
        /// <summary>
        /// Supplies the client whose periods, owners, address and accounting method steer most
        /// branches. Only GetName and ExportIdentification check for a null client, so it must be
        /// set before Export runs.
        /// </summary>
        private readonly IEntrepriseClientManager entrepriseClientManager;
        /// <summary>
        /// Supplies the worksheet whose lines' sub-lines ExportChiffrier filters, sorts and
        /// exports.
        /// </summary>
        private readonly IChiffrierManager chiffrierManager;

        /// <summary>
        /// Static, so it is shared by every instance and must be assigned before Export. ExportSRF,
        /// ExportAssocies, ExportCapitalEntreprise and ExportSousLigne read state cells from it.
        /// </summary>
        public static EtatFormulas Etat { get; set; }
        public static FiscalFormulas Fiscal { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }

        // Represent the entire form
        private readonly List<FieldInfo> fields = new List<FieldInfo>();

        // Key is ZenbelioId, Value is FieldInfo
        // Represent the filled fields
        private readonly Dictionary<string, FieldInfo> usedFields = new Dictionary<string, FieldInfo>();

        // Key is ZenbelioId, Value is FieldInfo
        // Represent all free remaning Form fields
        private readonly Dictionary<string, FieldInfo> formModel = new Dictionary<string, FieldInfo>();

        // Represent all free cedule fields
        private readonly Dictionary<string, Dictionary<string, FieldInfo>> categoriesFormModels = new Dictionary<string, Dictionary<string, FieldInfo>>();

        /// <summary>
        /// Only stores the managers. No definition is loaded until the public Export calls
        /// ReadDefinition.
        /// </summary>
        public TaxprepT1Exporter(IFiscalManager fiscalManager, IEntrepriseClientManager entrepriseClientManager, IChiffrierManager chiffrierManager)
        {
            this.fiscalManager = fiscalManager;
            this.entrepriseClientManager = entrepriseClientManager;
            this.chiffrierManager = chiffrierManager;
        }

        /// <summary>
        /// Fills fields and categoriesFormModels from one definition stream. Both are cleared
        /// first, so a second call replaces the previous definition rather than appending to it.
        /// </summary>
        private void ReadDefinition(Stream stream)
        {
            fields.Clear();
            categoriesFormModels.Clear();

            // XmlDocument.Load throws on malformed XML, and ReadFieldInfo throws on a field
            // without a ZenbelioId, so a bad definition stops the export before any file is
            // written.
            var defDocument = new XmlDocument();
            defDocument.Load(stream);

            // A section element that is missing yields an empty list, so a definition without one
            // of these sections loads without error.
            var identificationFields = ReadSection(defDocument, Sections.Identification, FormSection.Identification);
            var revenus = ReadSection(defDocument, Sections.Revenus, FormSection.Revenus);
            var depenses = ReadSection(defDocument, Sections.Depenses, FormSection.Depenses);
            var associes = ReadSection(defDocument, Sections.Associes, FormSection.Associes);
            var capitalEntreprise = ReadSection(defDocument, Sections.CapitalEntreprise, FormSection.CapitalEntreprise);
            // Cedule fields go only into categoriesFormModels and never into fields. They enter
            // formModel one item at a time in ExportCedulesFiscales.
            ReadCedulesFiscales(defDocument);

            // Fields are appended in a fixed section order, and Initialize copies them into
            // formModel in that same order.
            fields.AddRange(identificationFields);
            fields.AddRange(revenus);
            fields.AddRange(depenses);
            fields.AddRange(associes);
            fields.AddRange(capitalEntreprise);
        }

        /// <summary>
        /// Each child of the first CeduleFiscale element that carries an AppliesTo attribute
        /// becomes a template dictionary keyed by that attribute value. ExportCedulesFiscales later
        /// looks up the keys "10.1", "BIA", "13" and "All", and a missing key throws there.
        /// </summary>
        private void ReadCedulesFiscales(XmlDocument xmlDocument)
        {
            var cedulesFiscalesNode = xmlDocument.SelectSingleNode("//" + Sections.CeduleFiscale);
            if (cedulesFiscalesNode == null)
            {
                return;
            }

            foreach (XmlNode cedule in cedulesFiscalesNode.ChildNodes)
            {
                // Children without AppliesTo, such as comments or untagged elements, are skipped
                // rather than rejected.
                if (cedule.Attributes["AppliesTo"] != null)
                {
                    var appliesTo = cedule.Attributes["AppliesTo"].Value;
                    // Duplicate ZenbelioIds in a cedule make ToDictionary throw, as does a second
                    // cedule with the same AppliesTo.
                    var model = cedule.ChildNodes.Cast<XmlNode>().Select(fieldNode => ReadFieldInfo(fieldNode)).ToDictionary(field => field.ZenbelioId);
                    // Template fields keep the default Section value, because only ReadSection
                    // assigns one.
                    categoriesFormModels.Add(appliesTo, model);
                }
            }
        }

        /// <summary>
        /// Starts a new output file from a blank form. Because formModel receives clones, values
        /// written during one file never reach fields or the next file's model.
        /// </summary>
        private void Initialize()
        {
            usedFields.Clear();
            formModel.Clear();

            // Add throws if two sections define the same ZenbelioId, since formModel is keyed by
            // it.
            foreach (var field in fields)
            {
                formModel.Add(field.ZenbelioId, field.Clone());
            }
        }

        /// <summary>
        /// The sectionName is searched anywhere in the document through the "//" XPath axis, and
        /// only the first match is read. Each child node becomes a field tagged with formSection.
        /// </summary>
        private static IEnumerable<FieldInfo> ReadSection(XmlDocument document, string sectionName, FormSection formSection)
        {
            // A missing section returns an empty list instead of null, so callers can AddRange
            // without checking.
            var section = document.SelectSingleNode(@"//" + sectionName);
            var sectionFields = new List<FieldInfo>();

            if (section == null)
            {
                return sectionFields;
            }

            foreach (XmlNode fieldNode in section.ChildNodes)
            {
                var field = ReadFieldInfo(fieldNode);
                field.Section = formSection;
                sectionFields.Add(field);
            }

            return sectionFields;
        }

        /// <summary>
        /// Builds one FieldInfo from a definition node's attributes. bool.Parse throws on any value
        /// other than true or false (case-insensitive), so a typo in a flag attribute aborts the
        /// load.
        /// </summary>
        private static FieldInfo ReadFieldInfo(XmlNode node)
        {
            var field = new FieldInfo();

            if (node.Attributes[Attributes.ZenbelioId] != null)
            {
                // BaseZenbelioId defaults to the field's own id. The free-slot lookup in
                // SetFieldValue therefore matches a field by its own id unless BaseZenbelioId
                // overrides it.
                field.BaseZenbelioId = field.ZenbelioId = node.Attributes[Attributes.ZenbelioId].Value;
            }
            else
            {
                // Every field node in the definition must carry a ZenbelioId. The load stops on
                // the first one that lacks it.
                throw new MissingFieldException("FieldInfo", "ZenbelioId");
            }

            // Several free fields can share one BaseZenbelioId, letting successive values with
            // that base id fill successive slots.
            if (node.Attributes[Attributes.BaseZenbelioId] != null)
            {
                field.BaseZenbelioId = node.Attributes[Attributes.BaseZenbelioId].Value;
            }

            if (node.Attributes[Attributes.Inverted] != null)
            {
                field.Inverted = bool.Parse(node.Attributes[Attributes.Inverted].Value);
            }

            if (node.Attributes[Attributes.HasFormula] != null)
            {
                field.HasFormula = bool.Parse(node.Attributes[Attributes.HasFormula].Value);
            }

            if (node.Attributes[Attributes.IsFree] != null)
            {
                field.IsFree = bool.Parse(node.Attributes[Attributes.IsFree].Value);
            }

            if (node.Attributes[Attributes.FedSoftwareSpecificId] != null)
            {
                field.FedSoftwareSpecificId = node.Attributes[Attributes.FedSoftwareSpecificId].Value;
            }

            // When no provincial id is given it equals the federal id. The writers then never emit
            // a separate provincial line, because that needs the two ids to differ.
            field.ProvSoftwareSpecificId = node.Attributes[Attributes.ProvSoftwareSpecificId] != null ? node.Attributes[Attributes.ProvSoftwareSpecificId].Value : field.FedSoftwareSpecificId;

            // Only the exact text "String" gets the keep-first-value rule in SetFieldValue. An
            // unknown type string is read here like a string but is overwritten on every later
            // set.
            field.Type = node.Attributes[Attributes.Type] != null ? node.Attributes[Attributes.Type].Value : Types.String;
            // A missing CanReuse attribute means false, so by default a field leaves formModel the
            // first time it is filled.
            field.CanReuse = node.Attributes[Attributes.CanReuse] != null && bool.Parse(node.Attributes[Attributes.CanReuse].Value);

            // Amount and percentage fields start at a boxed 0.0, because SetFieldValue casts
            // ValueFed to double before adding to it. DateTime starts null and writes an empty
            // value unless set.
            if (field.Type == Types.Montant)
            {
                field.ValueFed = 0.0;
            }
            else if (field.Type == Types.Pourcentage)
            {
                field.ValueFed = 0.0;
            }
            else if (field.Type == Types.DateTime)
            {
                field.ValueFed = null;
            }
            else
            {
                // For string-like types the element's inner text becomes a default value. With no
                // text, ValueFed stays null and the writers print an empty line if the field is
                // ever used.
                if (!string.IsNullOrEmpty(node.InnerText))
                {
                    field.ValueFed = node.InnerText;
                }
            }

            return field;
        }

        /// <summary>
        /// Writes a federal and a provincial value into the form model by ZenbelioId. A null or
        /// empty id is ignored. Montant fields need both values boxed as double, or the casts below
        /// throw.
        /// </summary>
        private void SetFieldValue(string fieldId, object fieldValueFed, object fieldValueProv)
        {
            // An empty id is how callers skip an optional field, such as a sub-line without an
            // IGRF number.
            if (string.IsNullOrEmpty(fieldId))
            {
                return;
            }

            // Fields already used take the type-specific rule below. Amounts accumulate,
            // percentages and unknown types are replaced, and strings keep their first non-empty
            // value.
            if (usedFields.ContainsKey(fieldId))
            {
                var fieldInfo = usedFields[fieldId];

                if (fieldInfo.Type == Types.Montant)
                {
                    // An all-zero amount changes nothing. The first call that reaches this point
                    // has already moved the field into usedFields, so the zero-fill in Export
                    // still makes the field appear in the output.
                    if ((double)fieldValueFed == 0.0 && (double)fieldValueProv == 0.0)
                    {
                        return;
                    }

                    var currentValueFed = (double)fieldInfo.ValueFed;
                    // ValueProv is null until the first amount is written, so it counts as 0.0
                    // here.
                    var currentValueProv = fieldInfo.ValueProv == null ? 0.0 : (double)fieldInfo.ValueProv;
                    // Inverted fields subtract instead of adding. For example, calls with 100/90
                    // and then 50/50 on an inverted field give ValueFed -150 and ValueProv -140,
                    // and on a normal field 150 and 140.
                    fieldInfo.ValueFed = currentValueFed + (fieldInfo.Inverted ? -1 * (double)fieldValueFed : (double)fieldValueFed);
                    fieldInfo.ValueProv = currentValueProv + (fieldInfo.Inverted ? -1 * (double)fieldValueProv : (double)fieldValueProv);
                }
                else if (fieldInfo.Type == Types.Pourcentage)
                {
                    // Special case for Percentage, don't accumulate
                    fieldInfo.ValueFed = Math.Round((double)fieldValueFed, 2);
                }
                else if (fieldInfo.Type == Types.String)
                {
                    // A null or empty current value takes the new one. A later value is ignored,
                    // so when several steps write the same label, the first step's text wins.
                    if (string.IsNullOrEmpty((string)fieldInfo.ValueFed))
                    {
                        fieldInfo.ValueFed = fieldValueFed;
                    }
                }
                else
                {
                    // DateTime and any unknown type are simply overwritten, and the provincial
                    // argument is ignored for them.
                    fieldInfo.ValueFed = fieldValueFed;
                }

                return;
            }

            // First use of a field: it is registered in usedFields before the recursive call, so
            // that call takes the branch above and applies the type rule, starting from the
            // default set by ReadFieldInfo.
            if (formModel.ContainsKey(fieldId))
            {
                var fieldInfo = formModel[fieldId];

                usedFields.Add(fieldId, fieldInfo);

                // CanReuse fields stay in formModel, so FieldExist and the free-slot search still
                // see them. Later writes still land on the usedFields entry, because that
                // dictionary is checked first.
                if (!fieldInfo.CanReuse)
                {
                    formModel.Remove(fieldId);
                }

                // Without the prior usedFields.Add this call would find the id in formModel again
                // and recurse without end for reusable fields.
                SetFieldValue(fieldId, fieldValueFed, fieldValueProv);
                return;
            }

            // Fallback for ids not in the model: the first free field whose BaseZenbelioId matches
            // takes the value. Ids with no match at all are dropped without error, and free slots
            // run out once each has been claimed.
            foreach (var field in formModel.Values)
            {
                if (field.BaseZenbelioId == fieldId && field.IsFree)
                {
                    // The recursive call removes the claimed field from formModel, so the return
                    // right after it is needed to stop enumerating a dictionary that has just
                    // changed.
                    SetFieldValue(field.ZenbelioId, fieldValueFed, fieldValueProv);
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the same value as federal and provincial. Since ValueFed then equals ValueProv,
        /// the writers never emit a separate provincial line for fields filled only through this
        /// overload.
        /// </summary>
        private void SetFieldValue(string fieldId, object fieldValueFed)
        {
            SetFieldValue(fieldId, fieldValueFed, fieldValueFed);
        }

        /// <summary>
        /// Builds the header name as last name, a space, then first name of the owner at
        /// associeIndex in GetProprietaires order. An index past the owner count throws.
        /// </summary>
        private string GetName(int associeIndex)
        {
            if (entrepriseClientManager.EntrepriseClient == null)
            {
                return string.Empty;
            }

            var associes = entrepriseClientManager.EntrepriseClient.Proprietaires.GetProprietaires().ToArray();
            var associe = associes[associeIndex];
            return associe.Nom + " " + associe.Prenom;
        }

        /// <summary>
        /// Produces one output file for one owner. The step order matters: string fields keep their
        /// first value and amounts accumulate, so earlier steps win labels and later steps add to
        /// shared amounts, for example ExportSRF adding onto amounts already set by
        /// ExportChiffrier.
        /// </summary>
        private void Export(int associeIndex, T1ExportConfiguration exportConfig, string filePath)
        {
            Initialize();

            // The capacity is only a size hint. The builder grows as lines are appended.
            var csvbuilder = new StringBuilder(fields.Count);

            // The first line differs by format. One variant carries the output path in brackets
            // followed by three empty quoted columns, and the other carries the owner name with
            // "|0|1" and three empty unquoted columns.
            if (exportConfig.UtiliserFormatTaxprepBureau)
            {
                csvbuilder.AppendLine(string.Format("[{0}];\"\";\"\";\"\"", filePath));
            }
            else
            {
                csvbuilder.AppendLine(string.Format("[{0}|0|1];;;", GetName(associeIndex)));
            }

            if (exportConfig.InclureIdentification)
            {
                ExportIdentification(exportConfig);
            }

            // ExportChiffrier runs even when identification is excluded, and ExportSRF and
            // ExportAssocies always follow it.
            ExportChiffrier(exportConfig);

            ExportSRF(exportConfig);

            ExportAssocies(associeIndex, exportConfig.AssociesType, exportConfig.InverserConjoints);

            ExportCapitalEntreprise();

            if (exportConfig.InclureCedulesFiscales)
            {
                ExportCedulesFiscales();
            }

            // ToList snapshots the values, because each SetFieldValue call removes the field from
            // formModel during the loop. Every remaining amount field without HasFormula is moved
            // into usedFields with zero, so it appears in the file as 0.
            foreach (var field in formModel.Values.ToList())
            {
                if (field.Type == Types.Montant && !field.HasFormula)
                {
                    SetFieldValue(field.ZenbelioId, 0.0);
                }
            }

            // Each used field gives one line, or two when a separate provincial value exists, in
            // the order usedFields enumerates. A field whose ValueFed is null gives an empty line.
            foreach (var field in usedFields.Values)
            {
                if (exportConfig.UtiliserFormatTaxprepBureau)
                {
                    csvbuilder.AppendLine(FieldToString(field));
                }
                else
                {
                    csvbuilder.AppendLine(iFirmFieldToString(field));
                }
            }

            // FileMode.Create overwrites any existing file at filePath. The text goes out in
            // ISO-8859-1, so characters outside that set cannot be represented as written.
            using (TextWriter csv = new StreamWriter(new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None), Encoding.GetEncoding("iso-8859-1")))
            {
                csv.Write(csvbuilder.ToString());
                csv.Flush();
            }
        }

        /// <summary>
        /// Returns the full paths of the files it wrote. The definition is chosen once by
        /// declaration type: the T2042 definition for T2042, the T2125 definition for every other
        /// type.
        /// </summary>
        public string[] Export(T1ExportConfiguration exportConfig)
        {
            string filename = "T1.csv";

            if (exportConfig.UseUniqueFilename)
            {
                // With UseUniqueFilename the client's IDDossier goes into the name, for example
                // "T1_42.csv" for folder 42.
                filename = string.Format("T1_{0}.csv", entrepriseClientManager.EntrepriseClient.IDDossier);
            }

            this.ReadDefinition(exportConfig.DeclarationType == DeclarationType.T2042 ? ResourceStreams.TaxprepT2042Definition : ResourceStreams.TaxprepT2125Definition);

            // Unique and Conjoint produce a single file for owner index 0. The Conjoint case still
            // reads the share of the second owner inside ExportAssocies.
            if (exportConfig.AssociesType == AssociesType.Unique || exportConfig.AssociesType == AssociesType.Conjoint)
            {
                var filePath = Path.Combine(exportConfig.ExportFolderPath, filename);
                this.Export(0, exportConfig, filePath);
                return new[] { filePath };
            }
            else
            {
                var i = 0;
                var result = new List<string>();
                // Every other owner type writes one file per owner. Each file name is prefixed
                // with that owner's PrenomNom, and i passes the owner's position in
                // GetProprietaires order to the private Export.
                foreach (IAssocie proprietaire in entrepriseClientManager.EntrepriseClient.Proprietaires.GetProprietaires())
                {
                    var filePath = Path.Combine(exportConfig.ExportFolderPath, proprietaire.PrenomNom + "_" + filename);
                    this.Export(i++, exportConfig, filePath);
                    result.Add(filePath);
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// Copies the current-column value of one balance-sheet cell into field "9931" as a double,
        /// so it is handled by the amount rules if that field is declared as Montant.
        /// </summary>
        private void ExportCapitalEntreprise()
        {
            var valueBilanChiffrier = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Courant").GetValue<Montant>().Value;

            this.SetFieldValue("9931", valueBilanChiffrier);
        }

        /// <summary>
        /// counter walks the provincial list in step with the federal loop, and the three item
        /// counters number the per-category copies of the template fields. Every branch advances
        /// counter, so the n-th federal item is always paired with the n-th provincial item.
        /// </summary>
        private void ExportCedulesFiscales()
        {
            var counter = 0;
            var cat101Counter = 1;
            var cat13Counter = 1;
            var itemCounter = 1;

            // Both lists are sorted by Categorie.IdNum with a stable sort, so pairing by position
            // requires both schedules to hold the same categories in the same relative order. A
            // shorter provincial list throws when indexed.
            var immoProvFiscale = fiscalManager.CeduleProvinciale.Items.ToList();

            var immoFedFiscale = fiscalManager.CeduleFederale.Items.ToList()
                .OrderBy(s => s.Categorie.IdNum).ToList();

            immoProvFiscale = immoProvFiscale.OrderBy(s => s.Categorie.IdNum).ToList();

            // The loop runs over a copy of the federal list, so later code cannot disturb the
            // enumeration.
            foreach (var immo in immoFedFiscale.ToList())
            {
                // Items with no category, or with category number 0, produce nothing but still
                // advance counter to keep the pairing aligned.
                if (immo.Categorie == CategorieAmortissement.Empty || immo.Categorie.IdNum == 0)
                {
                    counter++;
                    continue;
                }

                var immoProv = immoProvFiscale[counter];

                var coutAnC = immo.CoutAnC;
                var coutAnC2 = immoProv.CoutAnC;
                // The undepreciated balance carried into the year is the prior-year cost less
                // prior accumulated depreciation, for example 10,000 - 4,000 = 6,000.
                var fnacc = immo.CoutAnP - immo.AmmSoldeAnP;
                var fnacc2 = immoProv.CoutAnP - immoProv.AmmSoldeAnP;

                // An item is skipped only when all six amounts are zero on both the federal and
                // the provincial side.
                if (coutAnC == Montant.Zero &&
                    coutAnC2 == Montant.Zero &&
                    fnacc == Montant.Zero &&
                    fnacc2 == Montant.Zero &&
                    immo.AmmDepense == Montant.Zero &&
                    immoProv.AmmDepense == Montant.Zero
                    )
                {
                    counter++;
                    continue;
                }

                // Category "DLT" is never exported.
                if (immo.Categorie.Id == "DLT")
                {
                    counter++;
                    continue;
                }

                // The category id uses a comma while the template key uses a dot, so "10,1" items
                // take the "10.1" cedule.
                if (immo.Categorie.Id == "10,1")
                {
                    var itemId = "_Cat101Item" + cat101Counter.ToString();

                    var formModel101 = categoriesFormModels["10.1"];

                    foreach (var field101 in formModel101.Values)
                    {
                        // Add base free fields to current model
                        var fieldInfo = field101.Clone();

                        // "[x]" in the target id becomes this item's number, so the second 10,1
                        // item's fields go to ids ending in "[2]". Each item's keys get the same
                        // suffix, so items never share a field.
                        fieldInfo.FedSoftwareSpecificId = fieldInfo.FedSoftwareSpecificId.Replace("[x]", "[" + cat101Counter.ToString() + "]");

                        if (fieldInfo.Type == Types.Montant)
                        {
                            fieldInfo.ValueFed = 0.0;
                        }

                        // Add throws if the suffixed key is already present in formModel.
                        formModel.Add(field101.ZenbelioId + itemId, fieldInfo);
                    }

                    SetFieldValue("Description" + itemId, immo.Libelle);
                    SetFieldValue("FederalFNACC" + itemId, fnacc.Value);

                    // Provincial values are written only when they differ from the federal ones.
                    // Otherwise the provincial side is left to follow the federal value.
                    if (fnacc != fnacc2)
                    {
                        SetFieldValue("ProvincialFNACC" + itemId, fnacc2.Value);
                    }

                    if (immo.AmmAjustement != Montant.Zero || immo.IsAmmAjustementManual)
                    {
                        SetFieldValue("FederalRajustements" + itemId, immo.AmmAjustement.Value);
                    }

                    if (immoProv.AmmAjustement != immo.AmmAjustement)
                    {
                        SetFieldValue("ProvincialRajustements" + itemId, immoProv.AmmAjustement.Value);
                    }

                    // The acquisition date is always the end of the current period, not a
                    // per-asset date.
                    if (immo.CoutAcquisition != Montant.Zero)
                    {
                        SetFieldValue("DateAcquisition" + itemId, entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin);
                        SetFieldValue("AcquisitionDemiAnnee" + itemId, immo.Categorie.AllowDemieAnnuite ? "O" : "N");
                        SetFieldValue("FederalAcquisition" + itemId, immo.CoutAcquisition.Value);
                    }

                    if (immo.CoutDisposition != Montant.Zero)
                    {
                        SetFieldValue("DateDisposition" + itemId, entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin);
                    }

                    if (immo.IsAmmDepenseManual)
                    {
                        SetFieldValue("FederalDPAManual" + itemId, immo.AmmDepense.Value);
                    }

                    if (immoProv.IsAmmDepenseManual)
                    {
                        SetFieldValue("ProvincialDPAManual" + itemId, immoProv.AmmDepense.Value);
                    }

                    // cat101Counter advances only on this branch, so the numbering counts only
                    // 10,1 items.
                    cat101Counter++;
                    counter++;
                }
                else if (immo.Categorie.Id == "BIA")
                {
                    // Unlike the other categories, BIA items share one set of unsuffixed fields.
                    // Each template field is added only if it is absent, so later BIA items write
                    // into the same fields, and their amounts add up, for example 1,000 and 500
                    // give 1,500 on BIADPA.
                    var formModelBIA = categoriesFormModels["BIA"];

                    foreach (var fieldBIA in formModelBIA.Values)
                    {
                        // Add base free fields to current model
                        var fieldInfo = fieldBIA.Clone();

                        if (fieldInfo.Type == Types.Montant)
                        {
                            fieldInfo.ValueFed = 0.0;
                        }

                        // After the first BIA item has claimed a field, the key leaves formModel
                        // and a fresh clone is added here. SetFieldValue still finds the original
                        // in usedFields first, so values keep adding to that entry.
                        if (!formModel.ContainsKey(fieldBIA.ZenbelioId))
                        {
                            formModel.Add(fieldBIA.ZenbelioId, fieldInfo);
                        }
                    }

                    // Each BIA amount is written with separate federal and provincial values, so a
                    // provincial line appears whenever the sums differ and the target ids differ.
                    SetFieldValue("BIADPA", immo.CoutAnP.Value - immo.AmmSoldeAnP.Value, immoProv.CoutAnP.Value - immoProv.AmmSoldeAnP.Value);
                    SetFieldValue("BIAAcquisitionCout", immo.CoutAcquisition.Value + immo.CoutAcquisitionPNA.Value, immoProv.CoutAcquisition.Value + immoProv.CoutAcquisitionPNA.Value);
                    SetFieldValue("BIADisposisitionCout", immo.CoutDisposition.Value + immo.CoutDispositionPNA.Value, immoProv.CoutDisposition.Value + immoProv.CoutDispositionPNA.Value);
                    SetFieldValue("BIAACDebut", immo.AmmSoldeAnP.Value, immoProv.AmmSoldeAnP.Value);
                    counter++;
                }
                else if (immo.Categorie.Id == "13")
                {
                    var itemId = "_Cat13Item" + cat13Counter.ToString();

                    var formModelBIA = categoriesFormModels["13"];

                    foreach (var field13 in formModelBIA.Values)
                    {
                        // Add base free fields to current model
                        var fieldInfo = field13.Clone();

                        fieldInfo.FedSoftwareSpecificId = fieldInfo.FedSoftwareSpecificId.Replace("[x]", "[" + cat13Counter.ToString() + "]");

                        if (fieldInfo.Type == Types.Montant)
                        {
                            fieldInfo.ValueFed = 0.0;
                        }

                        formModel.Add(field13.ZenbelioId + itemId, fieldInfo);
                    }

                    this.SetFieldValue("Description" + itemId, immo.Libelle);
                    this.SetFieldValue("FederalFNACC" + itemId, fnacc.Value);

                    if (fnacc != fnacc2)
                    {
                        this.SetFieldValue("ProvincialFNACC" + itemId, fnacc2.Value);
                    }

                    // For category 13 both depreciation amounts are always written, whether or not
                    // they were entered manually. A zero pair is ignored by SetFieldValue.
                    this.SetFieldValue("FederalDPAManual" + itemId, immo.AmmDepense.Value);
                    this.SetFieldValue("ProvincialDPAManual" + itemId, immoProv.AmmDepense.Value);

                    cat13Counter++;
                    counter++;
                }
                else
                {
                    // The general template "All" serves every other category, and each item gets
                    // its own "_Item" suffix.
                    var itemId = "_Item" + itemCounter.ToString();
                    var formModelAll = categoriesFormModels["All"];

                    foreach (var fieldAll in formModelAll.Values)
                    {
                        // Add base free fields to current model
                        var fieldInfo = fieldAll.Clone();

                        fieldInfo.FedSoftwareSpecificId = fieldInfo.FedSoftwareSpecificId.Replace("[x]", "[" + itemCounter.ToString() + "]");

                        if (fieldInfo.Type == Types.Montant)
                        {
                            fieldInfo.ValueFed = 0.0;
                        }

                        formModel.Add(fieldAll.ZenbelioId + itemId, fieldInfo);
                    }


                    // Category 1 items labelled "Terrain" write only the two cost fields and leave
                    // the branch before itemCounter advances.
                    if (immo.Categorie.Id == "1" && immo.Libelle == "Terrain")
                    {
                        this.SetFieldValue("TerrainAcquisitionCout" + itemId, immo.CoutAcquisition.Value);
                        this.SetFieldValue("TerrainDisposisitionCout" + itemId, immo.CoutDisposition.Value);
                        counter++;
                        continue;
                    }

                    this.SetFieldValue("CategorieId" + itemId, immo.Categorie.Id);
                    this.SetFieldValue("Description" + itemId, immo.Libelle);

                    if (immo.Categorie.IsTauxManuel)
                    {
                        // The rate is stored as a fraction and written as a percentage, for
                        // example 0.3 becomes about 30. The float cast leaves tiny binary residue
                        // that a Pourcentage field's two-decimal rounding removes.
                        this.SetFieldValue("FederalTaux" + itemId, (float)immo.Categorie.Taux * 100d);
                        this.SetFieldValue("ProvincialTaux" + itemId, (float)immo.Categorie.Taux * 100d);
                    }

                    this.SetFieldValue("FederalFNACC" + itemId, fnacc.Value);

                    if (fnacc != fnacc2)
                    {
                        this.SetFieldValue("ProvincialFNACC" + itemId, fnacc2.Value);
                    }

                    if (immo.AmmAjustement != Montant.Zero || immo.IsAmmAjustementManual)
                    {
                        this.SetFieldValue("FederalRajustements" + itemId, immo.AmmAjustement.Value);
                    }

                    if (immoProv.AmmAjustement != immo.AmmAjustement)
                    {
                        this.SetFieldValue("ProvincialRajustements" + itemId, immoProv.AmmAjustement.Value);
                    }

                    // The description, date, half-year flag and cost are written only for items
                    // with acquisitions in the year. The flag is "O" when the category allows the
                    // half-year rule and "N" otherwise.
                    if (immo.CoutAcquisition != Montant.Zero)
                    {
                        this.SetFieldValue("AcquisitionDescription" + itemId, "Acquisitions de l'année");
                        this.SetFieldValue("AcquisitionDate" + itemId, entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin);
                        this.SetFieldValue("AcquisitionDemiAnnee" + itemId, immo.Categorie.AllowDemieAnnuite ? "O" : "N");
                        this.SetFieldValue("AcquisitionCout" + itemId, immo.CoutAcquisition.Value);
                    }

                    if (immo.CoutDisposition != Montant.Zero)
                    {
                        // When the item has a current cost or current accumulated depreciation,
                        // the full disposition cost is exported. Otherwise the amount is capped at
                        // the total of the dispositions recorded in the item's accounting details.
                        if (immo.CoutAnC != Montant.Zero || immo.AmmSoldeAnC != Montant.Zero)
                        {
                            this.SetFieldValue("DisposisitionDescription" + itemId, "Dispositions de l'année");
                            this.SetFieldValue("DisposisitionDate" + itemId, entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin);
                            this.SetFieldValue("DisposisitionDateAcquisition" + itemId, entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin);
                            this.SetFieldValue("DisposisitionCoutInitial" + itemId, immo.CoutDisposition.Value);
                            this.SetFieldValue("DisposisitionCout" + itemId, immo.CoutDisposition.Value);
                        }
                        else
                        {
                            // The details are summed from Montant.Zero, so an empty detail list
                            // gives zero. The cap then exports zero for the disposition.
                            var coutAcquisitionTotal = (immo.Comptable.Details as Details<DetailImmobilisation>).Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.Disposition);
                            // The smaller of the two amounts is taken. For example, a disposition
                            // cost of 8,000 against detail dispositions of 5,000 exports 5,000.
                            var coutDisposition = immo.CoutDisposition.Value > coutAcquisitionTotal.Value ? coutAcquisitionTotal.Value : immo.CoutDisposition.Value;

                            this.SetFieldValue("DisposisitionDescription" + itemId, "Dispositions de l'année");
                            this.SetFieldValue("DisposisitionDate" + itemId, entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin);
                            this.SetFieldValue("DisposisitionDateAcquisition" + itemId, entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin);
                            this.SetFieldValue("DisposisitionCoutInitial" + itemId, coutDisposition);
                            this.SetFieldValue("DisposisitionCout" + itemId, coutDisposition);
                        }
                    }

                    if (immo.IsAmmDepenseManual)
                    {
                        this.SetFieldValue("FederalDPAManual" + itemId, immo.AmmDepense.Value);
                    }

                    if (immoProv.IsAmmDepenseManual)
                    {
                        this.SetFieldValue("ProvincialDPAManual" + itemId, immoProv.AmmDepense.Value);
                    }

                    // Only items that reach this point advance itemCounter, so the "[n]" numbering
                    // counts only exported general items.
                    itemCounter++;
                    counter++;
                }
            }
        }

        /// <summary>
        /// Computes the balance available before this year's depreciation: prior cost plus
        /// acquisitions plus cost adjustments less prior accumulated depreciation. For example,
        /// 10,000 + 2,000 + 0 - 4,000 gives 8,000.
        /// </summary>
        private static Montant FNACC(ImmoFiscale immo)
        {
            return immo.CoutAnP + immo.CoutAcquisition + immo.CoutAjustement - immo.AmmSoldeAnP;
        }

        /// <summary>
        /// Sums, over the given assets, the lesser of the disposition cost and the prior cost plus
        /// acquisitions. For example, disposing of 9,000 against 6,000 + 1,000 adds 7,000.
        /// </summary>
        private Montant RecuperationProduit(IEnumerable<ImmoFiscale> immobilisations)
        {
            var result = Montant.Zero;
            foreach (var immo in immobilisations)
            {
                var fnacc = FNACC(immo);
                var disposition = immo.CoutDisposition;
                var produitDisposition = immo.CoutAnP + immo.CoutAcquisition;
                result += disposition < produitDisposition ? disposition : produitDisposition;
            }

            return result;
        }

        /// <summary>
        /// Reads the income-summary cells up front, then writes contributions, vehicle costs, the
        /// personal portion and tax interest. Inventory and adjustment fields follow, but only for
        /// clients not on the Caisse accounting method.
        /// </summary>
        private void ExportSRF(T1ExportConfiguration exportConfig)
        {
            var stockSR_Fed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Stocks Fin", "Federal");
            var troupeauSR_Fed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Troupeau Fin", "Federal");
            var rajustementFacultatifCourant_Fed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Rajustement Stocks Facultatif", "Federal");
            var rajustementFacultatifCourant_Prov = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Rajustement Stocks Facultatif", "Provincial");
            var rajustementFacultatifPrecedent_Fed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Rajustement Stocks Facultatif", "Federal");
            var rajustementFacultatifPrecedent_Prov = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Rajustement Stocks Facultatif", "Provincial");
            var rajustementObligatoireCourant_Fed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Rajustement Stocks Obligatoire", "Federal");
            var rajustementObligatoirePrecedent_Fed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Rajustement Stocks Obligatoire", "Federal");
            var rajustementObligatoireCourant_Prov = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Rajustement Stocks Obligatoire", "Provincial");
            var rajustementObligatoirePrecedent_Prov = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Rajustement Stocks Obligatoire", "Provincial");
            var portionDPFraisVehicule_Fed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Frais DPA", "Federal");
            var portionDPFraisVehicule_Prov = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Frais DPA", "Provincial");
            var portionPersonnelleAutomobile_Fed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Portion personnelle", "Federal");
            var interetImpot_Fed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Interets Penalite Impots", "Federal");
            var montantAgri_d = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Contribution Agri", "Federal");
            var montantCSRN_d = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Contribution CSRN", "Federal");
            var montantAgriCoeur_d = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Contribution Agri", "Federal");
            var montantCSRN_c = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Contribution CSRN", "Federal");

            // Added contributions minus deducted contributions go to a single field. For example,
            // 300 + 200 - 100 - 50 gives 350.
            this.SetFieldValue("9540-3", montantAgri_d.GetValue<Montant>().Value + montantCSRN_d.GetValue<Montant>().Value - montantAgriCoeur_d.GetValue<Montant>().Value - montantCSRN_c.GetValue<Montant>().Value);

            var montantFraisVehicules = portionDPFraisVehicule_Fed.GetValue<Montant>().Value;
            var montantFraisVehicules2 = portionDPFraisVehicule_Prov.GetValue<Montant>().Value;
            var montantPortionPersonnelleAutomobile = portionPersonnelleAutomobile_Fed.GetValue<Montant>().Value;
            var montantInteretImpot = interetImpot_Fed.GetValue<Montant>().Value;
            var divers = false;

            // Either the federal or the provincial vehicle amount being non-zero is enough to
            // write both. The target field and label depend on the declaration type.
            if (montantFraisVehicules != 0 || montantFraisVehicules2 != 0)
            {
                if (exportConfig.DeclarationType == DeclarationType.T2042)
                {
                    // If both the vehicle costs and the personal portion are non-zero, both
                    // amounts accumulate in "9600". The label keeps the first text, "Frais et DPA
                    // sur véhicules", because string fields keep their first value.
                    this.SetFieldValue("9600", montantFraisVehicules, montantFraisVehicules2);
                    this.SetFieldValue("Lib-9600", "Frais et DPA sur véhicules");
                }
                else
                {
                    this.SetFieldValue("8230", montantFraisVehicules, montantFraisVehicules2);
                    divers = true;
                }
            }

            if (montantPortionPersonnelleAutomobile != 0)
            {
                if (exportConfig.DeclarationType == DeclarationType.T2042)
                {
                    this.SetFieldValue("9600", montantPortionPersonnelleAutomobile);
                    this.SetFieldValue("Lib-9600", "Autres portions personnelles");
                }
                else
                {
                    this.SetFieldValue("8230", montantPortionPersonnelleAutomobile);
                    divers = true;
                }
            }

            if (montantInteretImpot != 0)
            {
                if (exportConfig.DeclarationType == DeclarationType.T2042)
                {
                    this.SetFieldValue("9805-2", montantInteretImpot);
                }
                else
                {
                    // Outside T2042 the interest amount is negated before being added to "8710",
                    // for example 120 becomes -120.
                    this.SetFieldValue("8710", -1 * montantInteretImpot);
                    divers = true;
                }
            }

            // One label covers every amount that went to the "8230" or "8710" fields in this
            // method.
            if (divers)
            {
                this.SetFieldValue("Lib-8230", "Divers revenus et ajustements");
            }

            // Clients on the Caisse method stop here, so none of the inventory or adjustment
            // fields below are written for them.
            if (entrepriseClientManager.EntrepriseClient.Mandat.MethodeComptabilite == MethodeComptabilite.Caisse)
            {
                return;
            }

            var stockCourant = stockSR_Fed.GetValue<Montant>().Value;
            var troupeauCourant = troupeauSR_Fed.GetValue<Montant>().Value;
            // Ending stock and herd values are added into one amount.
            this.SetFieldValue("JvmStockFinExercice", stockCourant + troupeauCourant);

            var rajustementFacultatifCourant_fed = rajustementFacultatifCourant_Fed.GetValue<Montant>().Value;
            var rajustementFacultatifCourant_prov = rajustementFacultatifCourant_Prov.GetValue<Montant>().Value;
            var rajustementFacultatifPrecedent_fed = rajustementFacultatifPrecedent_Fed.GetValue<Montant>().Value;
            var rajustementFacultatifPrecedent_prov = rajustementFacultatifPrecedent_Prov.GetValue<Montant>().Value;

            this.SetFieldValue("RajustementFacultatifCourantFederal", rajustementFacultatifCourant_fed);
            this.SetFieldValue("RajustementFalcultatifPrecedentFederal", rajustementFacultatifPrecedent_fed);

            // The provincial adjustment fields are filled only when their value differs from the
            // federal one. The comparisons are exact double equality.
            if (rajustementFacultatifCourant_prov != rajustementFacultatifCourant_fed)
            {
                this.SetFieldValue("RajustementFacultatifCourantProvincial", rajustementFacultatifCourant_prov);
            }

            if (rajustementFacultatifPrecedent_prov != rajustementFacultatifPrecedent_fed)
            {
                this.SetFieldValue("RajustementFalcultatifPrecedentProvincial", rajustementFacultatifPrecedent_prov);
            }

            var rajustementObligatoireCourant_fed = rajustementObligatoireCourant_Fed.GetValue<Montant>().Value;
            var rajustementObligatoirePrecedent_fed = rajustementObligatoirePrecedent_Fed.GetValue<Montant>().Value;
            var rajustementObligatoireCourant_prov = rajustementObligatoireCourant_Prov.GetValue<Montant>().Value;
            var rajustementObligatoirePrecedent_prov = rajustementObligatoirePrecedent_Prov.GetValue<Montant>().Value;

            this.SetFieldValue("RajustementObligatoireCourantFederal", rajustementObligatoireCourant_fed);
            this.SetFieldValue("RajustementObligatoirePrecedentFederal", rajustementObligatoirePrecedent_fed);

            if (rajustementObligatoireCourant_fed != rajustementObligatoireCourant_prov)
            {
                this.SetFieldValue("RajustementObligatoireCourantProvincial", rajustementObligatoireCourant_prov);
            }

            if (rajustementObligatoirePrecedent_fed != rajustementObligatoirePrecedent_prov)
            {
                this.SetFieldValue("RajustementObligatoirePrecedentProvincial", rajustementObligatoirePrecedent_prov);
            }
        }

        /// <summary>
        /// Writes the ownership fields for the owner at associeIndex. For Associes and Conjoint,
        /// each owner's share is their net-loss cell divided by the total, as a percentage, for
        /// example 30,000 of 100,000 gives 30, computed separately for federal and provincial.
        /// </summary>
        private void ExportAssocies(int associeIndex, AssociesType type, bool inverserAssocie)
        {
            List<double> parts = new List<double>();
            List<double> parts2 = new List<double>();
            var associes = entrepriseClientManager.EntrepriseClient.Proprietaires.GetProprietaires().ToList();

            if (type == AssociesType.Associes || type == AssociesType.Conjoint)
            {
                var perteNetteTotal = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Perte Nette", "Total").GetValue<Montant>();
                var perteNetteTotal2 = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Perte Nette", "Total").GetValue<Montant>();

                foreach (IAssocie a in associes)
                {
                    var perteNetteAssocie = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Perte Nette", "Associe", a).GetValue<Montant>();
                    var perteNetteAssocie2 = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Perte Nette", "Associe", a).GetValue<Montant>();

                    parts.Add(perteNetteAssocie.Value / perteNetteTotal.Value * 100);
                    parts2.Add(perteNetteAssocie2.Value / perteNetteTotal2.Value * 100);
                }
            }

            // A sole owner needs no shares, so parts stays empty and is never indexed.
            if (type == AssociesType.Unique)
            {
                this.SetFieldValue("ProprietaireUnique", "O");
                this.SetFieldValue("CreerEtatConjoint", "N");
                return;
            }

            this.SetFieldValue("ProprietaireUnique", "N");

            // Reversing swaps which owner's share sits at each index. The owner list used by the
            // loop further down is not reversed.
            if (inverserAssocie)
            {
                parts.Reverse();
                parts2.Reverse();
            }

            var part = parts[associeIndex];
            var part2 = parts2[associeIndex];

            // The first owner's share absorbs rounding, so the written shares add up to 100.
            // Aggregate uses the unrounded first share as its seed: with three shares of 33.333…,
            // a1 = 33.333… + 33.33 + 33.33 - 33.33 = 66.663…, giving 33.336…, which becomes 33.34
            // if the field is a Pourcentage.
            if (associeIndex == 0)
            {
                // On recalcule la part du premier associe.
                var a1 = parts.Aggregate((a, p) => a + Math.Round(p, 2, MidpointRounding.AwayFromZero)) - Math.Round(parts[associeIndex], 2);
                var a2 = parts2.Aggregate((a, p) => a + Math.Round(p, 2, MidpointRounding.AwayFromZero)) - Math.Round(parts2[associeIndex], 2);
                part = 100 - a1;
                part2 = 100 - a2;
            }

            this.SetFieldValue("QuotePartAssocieFederal", part);
            this.SetFieldValue("QuotePartAssocieProvincial", part2);

            // Conjoint needs at least two owners, because parts[1] throws otherwise.
            if (type == AssociesType.Conjoint)
            {
                this.SetFieldValue("QuotePartConjointFederal", parts[1]);
            }

            this.SetFieldValue("CreerEtatConjoint", type == AssociesType.Conjoint ? "O" : "N");

            // Lists every other owner under consecutive numbers from 1. For example, with three
            // owners and associeIndex 1, owner 0 becomes Associe1 and owner 2 becomes Associe2.
            // The i counter still indexes parts by the original position.
            if (type == AssociesType.Associes)
            {
                var a = 1;
                var i = 0;
                foreach (IAssocie associe in associes)
                {
                    if (i == associeIndex)
                    {
                        i++;
                        continue;
                    }

                    this.SetFieldValue("PrenomAssocie" + a.ToString(), associe.Prenom);
                    this.SetFieldValue("NomAssocie" + a.ToString(), associe.Nom);
                    this.SetFieldValue("NasAssocie" + a.ToString(), associe.NAS.ToString());
                    this.SetFieldValue("QuotePartFederalAssocie" + a.ToString(), parts[i]);
                    this.SetFieldValue("QuotePartProvincialAssocie" + a.ToString(), parts2[i]);
                    this.SetFieldValue("AdresseAssocie" + a.ToString(), AdresseToString(associe.InformationContact.Adresse));

                    i++;
                    a++;
                }
            }
        }

        /// <summary>
        /// Joins the first address line, the city and the postal code with commas and no spaces,
        /// for example "A,B,C". An empty city or postal code is left out, together with its comma.
        /// </summary>
        private static string AdresseToString(Adresse adresse)
        {
            string value = adresse.AdresseLigne1;

            if (!string.IsNullOrEmpty(adresse.Ville))
            {
                value += "," + adresse.Ville;
            }

            if (!string.IsNullOrEmpty(adresse.CodePostal))
            {
                value += "," + adresse.CodePostal;
            }

            return value;
        }

        /// <summary>
        /// These four predicates classify a sub-line only by its line's section number.
        /// ExportSousLigne checks them in the order creance, prepaid, accrued, creditor.
        /// </summary>
        private static bool IsCreance(ISousLigne sousLigne)
        {
            return sousLigne.Ligne.Section.NoSection == "120000";
        }

        private static bool IsFraisPayesAvance(ISousLigne sousLigne)
        {
            return sousLigne.Ligne.Section.NoSection == "145000";
        }

        private static bool IsFraisCourus(ISousLigne sousLigne)
        {
            return sousLigne.Ligne.Section.NoSection == "230000";
        }

        private static bool IsCrediteur(ISousLigne sousLigne)
        {
            return sousLigne.Ligne.Section.NoSection == "215000";
        }

        /// <summary>
        /// Gathers every sub-line, drops those whose RelatedNoLigne lies between 578000 and 581399
        /// inclusive, and exports the rest. Convert.ToInt32 throws if a RelatedNoLigne is not
        /// numeric.
        /// </summary>
        private void ExportChiffrier(T1ExportConfiguration exportConfig)
        {
            var sousLignes = new List<ISousLigne>();

            foreach (Ligne ligne in chiffrierManager.Chiffrier.Lignes)
            {
                sousLignes.AddRange(ligne.SousLignes);
            }

            // Sorting ascending by current amount and then reversing gives descending order. The
            // largest current amounts therefore write first, and a label shared by several
            // sub-lines keeps the libellé of the largest one.
            sousLignes = sousLignes.Where(s => Convert.ToInt32(s.Details.RelatedNoLigne) < 578000 || Convert.ToInt32(s.Details.RelatedNoLigne) > 581399).OrderBy(s => s.Courant).ToList();
            sousLignes.Reverse();

            var sousLignesIGRF_6Digits = sousLignes.Where(s => s.NoIGRF.Length > 4); // IGRF has 6 digits
            var sousLignesIGRF_4Digits = sousLignes.Where(s => s.NoIGRF.Length == 4); // IGRF has 4 digits

            // All six-digit IGRF sub-lines are exported before any four-digit one, and each group
            // keeps the descending amount order. Both queries are lazy and run over the already
            // sorted list.
            foreach (var sousLigne in sousLignesIGRF_6Digits)
            {
                this.ExportSousLigne(sousLigne, exportConfig);
            }

            foreach (var sousLigne in sousLignesIGRF_4Digits)
            {
                this.ExportSousLigne(sousLigne, exportConfig);
            }
        }

        /// <summary>
        /// Exports one sub-line by the first matching rule. The balance-sheet sections export the
        /// change between comparative and current amounts, and any other line exports its current
        /// amount when it is non-zero.
        /// </summary>
        private void ExportSousLigne(ISousLigne sousLigne, T1ExportConfiguration exportConfig)
        {
            // Sub-lines whose IGRF number has no matching field, or that have no number at all,
            // are skipped.
            if (!this.FieldExist(sousLigne.NoIGRF))
            {
                return;
            }

            if (IsSpecialCase(sousLigne))
            {
                return;
            }

            // When both amounts are zero the section checks fall through, and the final
            // current-amount test also skips the line, so nothing is written.
            if (IsCreance(sousLigne))
            {
                if (sousLigne.Comparatif != Montant.Zero || sousLigne.Courant != Montant.Zero)
                {
                    if (entrepriseClientManager.EntrepriseClient.Mandat.MethodeComptabilite == MethodeComptabilite.Caisse)
                    {
                        return;
                    }

                    // The comparative minus the current amount is written, for example 5,000 -
                    // 3,000 = 2,000. On the Caisse method these balance lines write nothing.
                    this.SetFieldValue(sousLigne.NoIGRF, sousLigne.Comparatif.Value - sousLigne.Courant.Value);
                    return;
                }
            }

            // For this section the sign is reversed, current minus comparative, for example 3,000
            // - 5,000 = -2,000.
            if (IsFraisPayesAvance(sousLigne))
            {
                if (sousLigne.Comparatif != Montant.Zero || sousLigne.Courant != Montant.Zero)
                {
                    if (entrepriseClientManager.EntrepriseClient.Mandat.MethodeComptabilite == MethodeComptabilite.Caisse)
                    {
                        return;
                    }

                    this.SetFieldValue(sousLigne.NoIGRF, sousLigne.Courant.Value - sousLigne.Comparatif.Value);
                    return;
                }
            }

            if (IsFraisCourus(sousLigne))
            {
                if (sousLigne.Comparatif != Montant.Zero || sousLigne.Courant != Montant.Zero)
                {
                    if (entrepriseClientManager.EntrepriseClient.Mandat.MethodeComptabilite == MethodeComptabilite.Caisse)
                    {
                        return;
                    }

                    if (sousLigne.NoLigne == "230400")
                    {
                        this.SetFieldValue(sousLigne.NoIGRF, sousLigne.Courant.Value - sousLigne.Comparatif.Value);
                        return;
                    }

                    this.SetFieldValue(sousLigne.NoIGRF, sousLigne.Comparatif.Value - sousLigne.Courant.Value);

                    if (sousLigne.NoIGRF == "9790") // Autres
                    {
                        this.SetFieldValue("Lib-9790", @"Frais courus - " + sousLigne.Libelle);
                    }

                    return;
                }
            }

            if (IsCrediteur(sousLigne))
            {
                if (sousLigne.Comparatif != Montant.Zero || sousLigne.Courant != Montant.Zero)
                {
                    if (entrepriseClientManager.EntrepriseClient.Mandat.MethodeComptabilite == MethodeComptabilite.Caisse)
                    {
                        return;
                    }

                    if (sousLigne.NoIGRF == "9712") // Emprunt au fournisseur
                    {
                        // The amount goes to the first used field whose key starts with "9712", in
                        // dictionary enumeration order. If no such field has been used yet, it
                        // falls through to the plain write below.
                        foreach (var key in usedFields.Keys)
                        {
                            if (key.StartsWith("9712"))
                            {
                                this.SetFieldValue(key, sousLigne.Comparatif.Value - sousLigne.Courant.Value);
                                return;
                            }
                        }
                    }

                    if (sousLigne.NoIGRF == "9790") // Autres
                    {
                        this.SetFieldValue("Lib-9790", "Créditeur - " + sousLigne.Libelle);
                    }

                    // The label is written before the amount, and for "9790" both the accrued and
                    // the creditor branches target the same label, so whichever sub-line reaches
                    // it first fixes the text.
                    this.SetFieldValue(sousLigne.NoIGRF, sousLigne.Comparatif.Value - sousLigne.Courant.Value);

                    return;
                }
            }

            // The general path exports only a non-zero current amount and ignores the comparative
            // one.
            if (sousLigne.Courant != Montant.Zero)
            {
                var idSuffixe = String.Empty;

                if (exportConfig.DeclarationType == DeclarationType.T2042 && sousLigne.NoIGRF == "8000")
                {
                    switch (exportConfig.RevenuType)
                    {
                        case RevenuType.Commission:
                            idSuffixe = "-C";
                            break;
                        case RevenuType.Entreprise:
                            idSuffixe = "-E";
                            break;
                        case RevenuType.ProfessionLiberale:
                            idSuffixe = "-P";
                            break;
                    }
                }


                if (exportConfig.DeclarationType == DeclarationType.T2042)
                {
                    // This line's fiscal value is negated before it is written.
                    if (sousLigne.NoLigne == "576400")
                    {
                        this.SetFieldValue(sousLigne.NoIGRF + idSuffixe, this.GetValueFiscale(sousLigne) * -1);
                    }
                    else if (sousLigne.NoIGRF == "9796")  // Drainage souterrsain
                    {
                        var drainage = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Drainage", "Federal");

                        var montantSRD = 0.0;

                        // A drainage cell value greater than zero is added to the sub-line's
                        // amount. Zero or negative drainage adds nothing.
                        if ((Montant)drainage.GetValue<Montant>().Value > Montant.Zero)
                        {
                            montantSRD = drainage.GetValue<Montant>().Value;
                        }

                        this.SetFieldValue(sousLigne.NoIGRF + idSuffixe, GetValueFiscale(sousLigne) + montantSRD);
                    }
                    else
                    {
                        this.SetFieldValue(sousLigne.NoIGRF + idSuffixe, GetValueFiscale(sousLigne));
                    }
                }
                else
                {
                    this.SetFieldValue(sousLigne.NoIGRF + idSuffixe, GetValueFiscale(sousLigne));
                }

                // The label id takes no suffix, so all three "8000" variants share one "Lib-8000"
                // label, which keeps the first text written.
                this.SetFieldValue("Lib-" + sousLigne.NoIGRF, GetLibelle(sousLigne));
            }
        }

        private static string GetLibelle(ISousLigne sousLigne)
        {
            if (sousLigne.Ligne.Section.NoSection == "541000" && sousLigne.NoLigne != "541200")
            {
                return "Paiements aux programmes de soutien à l'agriculture";
            }

            if (sousLigne.NoLigne == "537600" || sousLigne.NoLigne == "537800")
            {
                return "Location (équipement,matériel roulant)";
            }

            return sousLigne.Libelle;
        }

        private static bool IsSpecialCase(ISousLigne sousLigne)
        {
            if (sousLigne.NoLigne == "548600")
            {
                return true;
            }

            return false;
        }

        private double GetValueFiscale(ISousLigne sousLigne)
        {
            if (this.entrepriseClientManager.EntrepriseClient.Mandat.MethodeComptabilite == MethodeComptabilite.Exercice && sousLigne.NoLigne == "543200")
            {
                // 543200 Internet
                // 50% des dépenses reliés à l'internet sont déductibles
                return sousLigne.Courant.Value * 0.5;
            }

            return sousLigne.Courant.Value;
        }

        /// <summary>
        /// A sub-line is exportable when its number is an exact key in either dictionary, or a
        /// prefix of a key still in formModel.
        /// </summary>
        private bool FieldExist(string noIgrf)
        {
            if (string.IsNullOrEmpty(noIgrf))
            {
                return false;
            }

            if (formModel.ContainsKey(noIgrf) || usedFields.ContainsKey(noIgrf))
            {
                return true;
            }

            // The prefix test lets a base number such as "8000" pass when formModel holds only
            // suffixed keys like "8000-C". It also lets shorter numbers match any longer key that
            // begins with them.
            return formModel.Keys.Any(key => key.StartsWith(noIgrf));
        }

        /// <summary>
        /// Writes the period dates, name, address, province, accounting flag and, for T2042, the
        /// business type. Nothing is written without a client.
        /// </summary>
        private void ExportIdentification(T1ExportConfiguration exportConfig)
        {
            var client = entrepriseClientManager.EntrepriseClient;

            if (client == null)
            {
                return;
            }

            this.SetFieldValue("DebutExercice", client.Periodes.Courant.Debut);
            this.SetFieldValue("FinExercice", client.Periodes.Courant.Fin);
            // "S.E.N.C." is removed first and every remaining dot then becomes a space, for
            // example "A.B S.E.N.C." gives "A B ".
            this.SetFieldValue("NomEntreprise", client.RaisonSociale.Replace("S.E.N.C.", string.Empty).Replace(".", " "));

            // The number and street are filled only when the first address line splits into
            // exactly two comma-separated parts, for example "X, Y" gives "X" and "Y". Any other
            // shape leaves both fields empty.
            var adresseParties = client.InformationContact.Adresse.AdresseLigne1.Split(',');

            if (adresseParties.Length == 2)
            {
                this.SetFieldValue("AdresseNumero", adresseParties[0].Trim());
            }

            if (adresseParties.Length == 2)
            {
                this.SetFieldValue("AdresseRue", adresseParties[1].Trim());
            }

            this.SetFieldValue("AdresseVilleMunicipalite", client.InformationContact.Adresse.Ville);
            this.SetFieldValue("AdresseProvince", "QC");
            this.SetFieldValue("AdresseCodePostal", client.InformationContact.Adresse.CodePostal);
            // Caisse clients get "N" and every other method gets "O".
            this.SetFieldValue("ComptabiliteCaisse", client.Mandat.MethodeComptabilite == MethodeComptabilite.Caisse ? "N" : "O");

            if (exportConfig.DeclarationType == DeclarationType.T2042)
            {
                // Entreprise maps to "1", Commission to "2", and any other revenue type to "3".
                this.SetFieldValue("TypeEntreprise", exportConfig.RevenuType == RevenuType.Entreprise ? "1" : (exportConfig.RevenuType == RevenuType.Commission ? "2" : "3"));
            }
        }

        /// <summary>
        /// Unquoted row layout: target id, value, an empty column, then the ZenbelioId. A null
        /// federal value yields an empty string, which the caller still appends as a blank line.
        /// </summary>
        private static string iFirmFieldToString(FieldInfo field)
        {
            if (field.ValueFed == null)
            {
                return string.Empty;
            }

            var result = field.FedSoftwareSpecificId + ";" + ToStringValue(field, true) + ";;" + field.ZenbelioId;

            // The provincial row is emitted only when a provincial value exists, differs from the
            // federal one, and goes to a different target id. Equals on two boxed doubles compares
            // their values, so 100 against 90 adds a row tagged with "-Prov".
            if (field.ValueProv != null && !field.ValueFed.Equals(field.ValueProv) && field.FedSoftwareSpecificId != field.ProvSoftwareSpecificId)
            {
                result += "\r\n" + field.ProvSoftwareSpecificId + ";" + ToStringValue(field, false) + ";;" + field.ZenbelioId + "-Prov";
            }

            return result;
        }

        /// <summary>
        /// The same layout as iFirmFieldToString, with the value, empty and id columns wrapped in
        /// double quotes.
        /// </summary>
        private static string FieldToString(FieldInfo field)
        {
            if (field.ValueFed == null)
            {
                return string.Empty;
            }

            var result = field.FedSoftwareSpecificId + ";\"" + ToStringValue(field, true) + "\";\"\";\"" + field.ZenbelioId + "\"";

            if (field.ValueProv != null && !field.ValueFed.Equals(field.ValueProv) && field.FedSoftwareSpecificId != field.ProvSoftwareSpecificId)
            {
                result += "\r\n" + field.ProvSoftwareSpecificId + ";\"" + ToStringValue(field, false) + "\";\"\";\"" + field.ZenbelioId + "-Prov\"";
            }

            return result;
        }

        /// <summary>
        /// Formats one side of a field by its type. Number formatting uses the current culture, so
        /// the decimal separator follows the machine's settings.
        /// </summary>
        private static string ToStringValue(FieldInfo field, bool federal = true)
        {
            if (federal && field.ValueFed == null || !federal && field.ValueProv == null)
            {
                return string.Empty;
            }

            // Amounts are rounded to whole units with the default to-even rule, so 12.5 becomes 12
            // and 13.5 becomes 14. A non-double value throws on the cast.
            if (field.Type == Types.Montant)
            {
                if (!federal)
                {
                    return Math.Round((double)field.ValueProv, 0).ToString();
                }

                return Math.Round((double)field.ValueFed, 0).ToString();
            }

            // Percentages keep two decimals and round midpoints away from zero, so 12.345 becomes
            // 12.35.
            if (field.Type == Types.Pourcentage)
            {
                if (!federal)
                {
                    return Math.Round((double)field.ValueProv, 2, MidpointRounding.AwayFromZero).ToString();
                }

                return Math.Round((double)field.ValueFed, 2, MidpointRounding.AwayFromZero).ToString();
            }

            // Dates are written as year-month-day, for example "2000-01-31", whatever the current
            // culture.
            if (field.Type == Types.DateTime)
            {
                if (!federal)
                {
                    return ((DateTime)field.ValueProv).ToString("yyyy-MM-dd");
                }

                return ((DateTime)field.ValueFed).ToString("yyyy-MM-dd");
            }

            // Any other type is written with its own ToString.
            if (!federal)
            {
                return field.ValueProv.ToString();
            }

            return field.ValueFed.ToString();
        }

        /// <summary>
        /// One form field together with its current federal and provincial values. Definition
        /// entries serve as templates and are cloned before use.
        /// </summary>
        private class FieldInfo : ICloneable
        {
            public bool IsFree { get; set; }
            public string ZenbelioId { get; set; }
            public string BaseZenbelioId { get; set; }
            public string FedSoftwareSpecificId { get; set; }
            public string ProvSoftwareSpecificId { get; set; }

            /// <summary>
            /// ValueFed and ValueProv hold boxed doubles for Montant and Pourcentage, and strings
            /// or DateTime otherwise. SetFieldValue and ToStringValue cast them by Type, so the
            /// stored type must match.
            /// </summary>
            public object ValueFed { get; set; }
            public object ValueProv { get; set; }

            public string Type { get; set; }
            public FormSection Section { get; set; }
            public bool CanReuse { get; set; }
            public bool Inverted { get; set; }
            public bool HasFormula { get; set; }

            /// <summary>
            /// MemberwiseClone copies the value references. SetFieldValue always assigns new values
            /// instead of changing existing ones, so filling a clone leaves the template unchanged.
            /// </summary>
            object ICloneable.Clone()
            {
                return this.MemberwiseClone();
            }

            public FieldInfo Clone()
            {
                return (FieldInfo)((ICloneable)this).Clone();
            }
        }

        /// <summary>
        /// Attribute names read from each field node of the definition.
        /// </summary>
        private struct Attributes
        {
            public const string ZenbelioId = "ZenbelioId";
            public const string BaseZenbelioId = "BaseZenbelioId";
            public const string FedSoftwareSpecificId = "FedSoftwareSpecificId";
            public const string ProvSoftwareSpecificId = "ProvSoftwareSpecificId";
            public const string Type = "Type";
            public const string CanReuse = "CanReuse";
            public const string IsFree = "IsFree";
            public const string Inverted = "Inverted";
            public const string HasFormula = "HasFormula";
            public const string AppliesTo = "AppliesTo";
        }

        /// <summary>
        /// Set on fields read through ReadSection. Cedule template fields keep the default value 0.
        /// </summary>
        private enum FormSection
        {
            Identification = 1,
            Revenus = 2,
            Depenses = 3,
            Associes = 4,
            CapitalEntreprise = 5
        }

        /// <summary>
        /// Element names looked up anywhere in the definition document, and only the first match is
        /// used.
        /// </summary>
        private struct Sections
        {
            public const string Identification = "Identification";
            public const string Revenus = "Revenus";
            public const string Depenses = "Depenses";
            public const string Associes = "Associes";
            public const string CapitalEntreprise = "CapitalEntreprise";
            public const string CeduleFiscale = "CeduleFiscale";
        }

        /// <summary>
        /// Type strings compared by exact, case-sensitive equality in ReadFieldInfo, SetFieldValue
        /// and ToStringValue.
        /// </summary>
        private struct Types
        {
            public const string Montant = "Montant";
            public const string String = "String";
            public const string DateTime = "DateTime";
            public const string Pourcentage = "Pourcentage";
        }
    }
}
