/*
 * Builds an EtatModel from an HTML-like template read as XML, so the stream must be well-formed
 * XML with a body element. Each table directly under body becomes a root section. Inside a
 * section, col elements give the columns and the first tr under thead gives a title row. Each tr
 * directly under the table becomes either nested sections, when its td cells hold tables, or a row
 * whose td cells map to columns by position. Cells become checkbox or content models depending on
 * their input element, and adjacent XML comments add repeat, unbreakable and append settings.
 */
namespace ZENBELIO.Documents.Etats.Modeles.Factories
{
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Collections.Generic;
    using Modeles;

    public class HTMLEtatModelFactory : IEtatModelFactory
    {

        #region Style Markers path

        private const string MarkerEtat = "body";
        private const string MarkerSection = "table";
        private const string MarkerRow = "tr";
        private const string MarkerCol = "col";
        private const string MarkerCell = "td";
        private const string MarkerTitlecell = "th";
        /// <summary>
        /// Literal text in cell content that PrepareContent turns into Environment.NewLine.
        /// </summary>
        private const string MarkerNewline = "[BR]";
        /// <summary>
        /// Editable and activable cells share the input element; the select paths below tell them
        /// apart by the type attribute, text or checkbox.
        /// </summary>
        private const string MarkerEditable = "input";
        private const string MarkerActivable = "input";

        #endregion

        #region Xml select paths

        private const string SelectBody = "//"+MarkerEtat;
        private const string SelectRootSections = "//"+MarkerEtat+"/"+ MarkerSection;
        private const string SelectSectionTitleRow = "./thead/"+MarkerRow;
        private const string SelectSectionTitleRowCells = "./"+MarkerTitlecell;
        private const string SelectSectionColumns = "./"+MarkerCol;
        /// <summary>
        /// Matches only tr elements that are direct children of the table, so rows inside tbody are
        /// not read and the thead row is not read twice.
        /// </summary>
        private const string SelectSectionRows = "./"+MarkerRow;
        private const string SelectSectionSubsections = "./"+MarkerCell+"/"+MarkerSection;
        private const string SelectRowCells = "./"+MarkerCell;
        private const string SelectEditable = "./"+MarkerEditable+"[@type=\"text\"]";
        private const string SelectActivable = "./"+MarkerActivable+"[@type=\"checkbox\"]";

        #endregion



        #region Style Attributes names

        private const string AttributeID = @"id";
        private const string AttributeStyle = @"class";
        private const string AttributeCellDefaultValue = @"value";
        private const string AttributeColSpan = @"colspan";

        #endregion

        #region Style Comments

        private const string CommentRepeatableBegin = "RepeatBegin";
        private const string CommentRepeatableEnd = "RepeatEnd";
        private const string CommentRepeatableStop = "RepeatStop";
        /// <summary>
        /// Prefix of a comment placed after a cell or its text input; GetRepeatAppend returns the
        /// text that follows it.
        /// </summary>
        private const string CommentRepeatableAdd = "RepeatAdd=";
        private const string CommentAppendDisabled = "AppendDisabled";
        private const string CommentUnbreakableBegin = "UnbreakableBegin";
        private const string CommentUnbreakableEnd = "UnbreakableEnd";


        #endregion



        public EtatModel GetEtatModel(Stream stream)
        {
            var doc = new XmlDocument();
            // XmlDocument drops whitespace-only text by default, so comments on their own lines
            // remain direct siblings of rows and inputs for ManageCommentsRows and
            // GetRepeatAppend.
            doc.Load(stream);
            return XmlToEtat(doc);
        }

        static EtatModel XmlToEtat(XmlNode doc)
        {
            // If there is no body, SelectSingleNode returns null and GetAttribute cannot read it,
            // so the template must contain one.
            var model = new EtatModel
                {
                    ID = GetAttribute(doc.SelectSingleNode(SelectBody), AttributeID, null)
                };

            // Root sections are numbered 0, 1, 2 and so on in document order.
            var count = 0;

            var xmlNodeList = doc.SelectNodes(SelectRootSections);
            if (xmlNodeList != null)
                foreach (XmlNode node in xmlNodeList)
                    model.AddSection(XmlToSection(null, count++, node));

            return model;
        }

        static SectionModel XmlToSection(SectionModel parentSection, int order, XmlNode node)
        {
            var sectionModel = new SectionModel(parentSection)
                {
                    Order = order,
                    ID = GetAttribute(node, AttributeID, null)
                };

            // Kept alongside AddColumn so XmlToRow can look columns up by index.
            var columns = new List<ColumnModel>();

            var xmlNodeList = node.SelectNodes(SelectSectionColumns);
            if (xmlNodeList != null)
                foreach (var colonnModel in xmlNodeList.Cast<XmlNode>().Select(colonnenode => XmlToColumn(sectionModel, colonnenode)))
                {
                    sectionModel.AddColumn(colonnModel);
                    columns.Add(colonnModel);
                }

            var rowCount = 0;

            // The title row always takes order 0 and is also added as an ordinary row, so body
            // rows start at 1.
            var titleRow = node.SelectSingleNode(SelectSectionTitleRow);
            if (titleRow != null)
            {
                sectionModel.TitleRow = XmlToRow(sectionModel, 0, columns, titleRow, SelectSectionTitleRowCells);
                sectionModel.AddRow(sectionModel.TitleRow);
                rowCount++;
            }

            var xmlNodeRows = node.SelectNodes(SelectSectionRows);
            if (xmlNodeRows != null)
                foreach (XmlNode sectionRow in xmlNodeRows)
                {
                    // Rows and nested sections share one counter. With a title row 0 and a plain
                    // row 1, a tr holding two nested tables gives sections 2 and 3, and the next
                    // plain row gets 4. A tr with any nested table yields no row, so plain cells
                    // beside the table produce nothing.
                    var subsections = sectionRow.SelectNodes(SelectSectionSubsections);
                    if (subsections != null && subsections.Count > 0)
                    {
                        foreach (XmlNode subsection in subsections)
                            sectionModel.AddSection(XmlToSection(sectionModel, rowCount++, subsection));
                    }
                    else
                    {
                        sectionModel.AddRow(XmlToRow(sectionModel, rowCount++, columns, sectionRow, SelectRowCells));
                    }
                }

            return sectionModel;
        }

        /// <summary>
        /// rowSelection selects th cells for the title row and td cells otherwise.
        /// </summary>
        static RowModel XmlToRow(SectionModel sectionModel, int order, IList<ColumnModel> columns, XmlNode node, string rowSelection)
        {
            var rowModel = new RowModel(sectionModel)
                {
                    Order = order,
                    ID = GetAttribute(node, AttributeID, null),
                    StyleName = GetAttribute(node, AttributeStyle, null)
                };

            var index = 0;

            var xmlNodeList = node.SelectNodes(rowSelection);
            if (xmlNodeList != null)
            foreach (XmlNode cellNode in xmlNodeList)
            {
                // Position counts cells, not column spans: if the first td has colspan 2, the
                // second td still maps to columns[1]. Cells past the last column get a new
                // ColumnModel that is never added to the section.
                var columModel = (index < columns.Count)
                                     ? columns[index] ?? new ColumnModel(sectionModel)
                                     : new ColumnModel(sectionModel);

                index++;

                rowModel.AddCell(XmlToCell(rowModel, columModel, cellNode));
            }


            // Runs after the cells are built and reads only the comments around this tr.
            ManageCommentsRows(node, rowModel);

            return rowModel;
        }


        static ColumnModel XmlToColumn(SectionModel sectionModel, XmlNode node)
        {
            var columnModel = new ColumnModel(sectionModel)
                {
                    ID = GetAttribute(node, AttributeID, null),
                };
            return columnModel;
        }


        static CellModel XmlToCell(RowModel row, ColumnModel column, XmlNode node)
        {
            CellModel cellModel;

            var editableNode = node.SelectSingleNode(SelectEditable);
            var editable = editableNode != null;

            var activableNode = node.SelectSingleNode(SelectActivable);

            // A checkbox input wins over a text input in the same cell and always makes the cell
            // editable.
            if (activableNode!=null)
            {
                var checkboxModel = new CheckBoxCellModel(row, column);
                editable = true;
                // A missing value attribute reads as false; bool.Parse accepts true or false in
                // any letter case and throws FormatException on anything else, such as checked.
                checkboxModel.Default = bool.Parse(GetAttribute(activableNode, AttributeCellDefaultValue, "false"));
                checkboxModel.Caption = PrepareContent(node.InnerText);
                cellModel = checkboxModel;
            }
            else
            {
                var contentModel = new ContentCellModel(row, column);
                if (editable)
                {
                    // For a text input, the default content is the input's value attribute and the
                    // append comment is looked for after the input; otherwise both come from the
                    // td itself.
                    contentModel.Content = PrepareContent(GetAttribute(editableNode, AttributeCellDefaultValue, string.Empty));
                    contentModel.Append = GetRepeatAppend(editableNode);
                }
                else
                {
                    contentModel.Content = PrepareContent(node.InnerText);
                    contentModel.Append = GetRepeatAppend(node);
                }
                cellModel = contentModel;
            }
            cellModel.ID = GetAttribute(node, AttributeID, null);
            cellModel.StyleName = GetAttribute(node, AttributeStyle, null);
            cellModel.Editable = editable;
            int colspan;
            // A missing or non-numeric colspan gives 1; any integer that parses, including 0 or a
            // negative one, is kept as is.
            cellModel.ColumnSpan = int.TryParse(GetAttribute(node, AttributeColSpan, "1"), out colspan) ? colspan : 1;

            return cellModel;
        }

        static string GetRepeatAppend(XmlNode node)
        {
            // Only the sibling right after the node is examined. The cut starts at the marker
            // length plus one from the start of the comment text, which allows for one leading
            // character: for " RepeatAdd=5 " it starts at index 11 and returns 5.
            if (node.NextSibling != null &&
                node.NextSibling.NodeType == XmlNodeType.Comment &&
                node.NextSibling.InnerText.Contains(CommentRepeatableAdd))
                return node.NextSibling.InnerText.Substring(CommentRepeatableAdd.Length + 1).Trim();
            return string.Empty;
        }


        static string GetAttribute(XmlNode node, string attribute, string @default)
        {
            // The default is used only when the attribute is absent; an attribute that is present
            // but empty returns an empty string.
            return node.Attributes.GetNamedItem(attribute) != null
                       ? node.Attributes[attribute].Value
                       : @default;
        }

        static string PrepareContent(string content)
        {
            // Each [BR] marker becomes Environment.NewLine; all other text is kept.
            return content.Replace(MarkerNewline, System.Environment.NewLine);
        }

        static void ManageCommentsRows(XmlNode node, RowModel row)
        {
            // Walks back over the unbroken run of comments just before the tr for the begin flags
            // and AppendDisabled, then forward over the run just after it for the end and stop
            // flags; the first non-comment sibling ends each walk. Matching is by substring, so
            // one comment can set several flags, and a begin marker placed after the row is
            // ignored.
            var nextNode = node.PreviousSibling;
            while (nextNode != null && nextNode.NodeType == XmlNodeType.Comment)
            {
                if (nextNode.InnerText.Contains(CommentRepeatableBegin))
                    row.Repeatable.Begin = true;
                if (nextNode.InnerText.Contains(CommentUnbreakableBegin))
                    row.Unbreakable.Begin = true;
                if (nextNode.InnerText.Contains(CommentAppendDisabled))
                    row.AppendEnabled = false;
                nextNode = nextNode.PreviousSibling;
            }

            nextNode = node.NextSibling;

            while (nextNode != null && nextNode.NodeType == XmlNodeType.Comment)
            {
                if (nextNode.InnerText.Contains(CommentRepeatableEnd))
                    row.Repeatable.End = true;
                if (nextNode.InnerText.Contains(CommentRepeatableStop))
                    row.Repeatable.Stop = true;
                if (nextNode.InnerText.Contains(CommentUnbreakableEnd))
                    row.Unbreakable.End = true;
                nextNode = nextNode.NextSibling;
            }

        }
    }
}
