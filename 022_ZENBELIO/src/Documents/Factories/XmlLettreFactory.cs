using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using ZENBELIO.Data.Factories;
using ZENBELIO.Documents.Etats.Styles;
using ZENBELIO.Documents.Lettres;

namespace ZENBELIO.Documents.Factories
{
    /// <summary>
    /// Builds a letter from an XML template:
    /// <code>
    /// &lt;Lettre titre="..." fontFamily="Arial" fontSize="10"&gt;
    ///   &lt;Paragraphe id="p1" activable="true" activated="false" pageBreakBefore="true" pageBottomAlign="true"&gt;
    ///     &lt;ParagraphePart id="1" alignment="Left|Center|Right|Justified" editable="false" spacing="false"
    ///        signature="ComptableSignataire" paddingLeft="0" paddingTop="0" paddingRight="0" paddingBottom="0"
    ///        fontSize="12" bold="true" italic="true" underline="true"&gt;Text with [Variable] tokens&lt;/ParagraphePart&gt;
    ///   &lt;/Paragraphe&gt;
    ///   &lt;ParagrapheManuel id="note" pageBreakBefore="false"/&gt;
    /// &lt;/Lettre&gt;
    /// </code>
    /// Every attribute but the ids is optional (defaults: not activable, activated, no break,
    /// justified, editable, spacing, no signature, no padding, the letter's font). A part's text
    /// becomes its default text, each line trimmed; a paragraph with id "titre" placed first gives
    /// the letter its title. ParagrapheManuel marks where the user adds paragraphs ("note_1",
    /// "note_2"...). The letter takes the document's id; its title is the titre attribute or the
    /// document's name.
    /// </summary>
    public class XmlLettreFactory : ILettreFactory
    {
        public Lettre BuildLettre(Stream stream, Document document, Func<bool> activationFormula)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (document == null)
                throw new ArgumentNullException("document");

            var xml = new XmlDocument();
            xml.Load(stream);
            var root = xml.DocumentElement;

            var fontFamily = GetAttribute(root, "fontFamily", Style.Default.FontFamily);
            var fontSize = GetFloat(root, "fontSize", Style.Default.FontSize);
            var defaultFont = new Font(fontFamily, fontSize);

            var lettre = new Lettre(document.Id, document, GetAttribute(root, "titre", document.Name), defaultFont, activationFormula);

            foreach (var element in root.ChildNodes.OfType<XmlElement>())
            {
                switch (element.Name)
                {
                    case "Paragraphe":
                        lettre.AddParagraphe(BuildParagraphe(element, document, fontFamily, fontSize));
                        break;
                    case "ParagrapheManuel":
                        lettre.CreateManualParagraphe(GetAttribute(element, "id", null), GetBool(element, "pageBreakBefore", false));
                        break;
                }
            }
            return lettre;
        }

        private static Paragraphe BuildParagraphe(XmlElement element, Document document, string fontFamily, float fontSize)
        {
            var parts = element.ChildNodes.OfType<XmlElement>()
                .Where(e => e.Name == "ParagraphePart")
                .Select(e => BuildPart(e, document, fontFamily, fontSize))
                .ToList();

            return new Paragraphe(GetAttribute(element, "id", null), document, parts,
                GetBool(element, "activable", false),
                GetBool(element, "activated", true),
                GetBool(element, "pageBreakBefore", false),
                GetBool(element, "pageBottomAlign", false));
        }

        private static ParagraphePart BuildPart(XmlElement element, Document document, string fontFamily, float fontSize)
        {
            var style = FontStyle.Regular;
            if (GetBool(element, "bold", false))
                style |= FontStyle.Bold;
            if (GetBool(element, "italic", false))
                style |= FontStyle.Italic;
            if (GetBool(element, "underline", false))
                style |= FontStyle.Underline;

            var part = new ParagraphePart(GetAttribute(element, "id", null), document)
            {
                DefaultText = GetText(element),
                Font = new Font(GetAttribute(element, "fontFamily", fontFamily), GetFloat(element, "fontSize", fontSize), style),
                IsEditable = GetBool(element, "editable", true),
                ParagrapheSpacing = GetBool(element, "spacing", true),
                Alignment = GetEnum(element, "alignment", ParagrapheAlignment.Justified),
                TypeSignature = GetEnum(element, "signature", TypeSignature.Aucune),
                Padding = new ParagraphePadding(
                    GetInt(element, "paddingLeft"),
                    GetInt(element, "paddingTop"),
                    GetInt(element, "paddingRight"),
                    GetInt(element, "paddingBottom"))
            };
            return part;
        }

        /// <summary>
        /// Inner text with each line trimmed, so the template's indentation is not kept.
        /// </summary>
        private static string GetText(XmlElement element)
        {
            var lines = element.InnerText.Replace("\r\n", "\n").Split('\n').Select(l => l.Trim());
            return string.Join("\n", lines).Trim();
        }

        private static string GetAttribute(XmlElement element, string name, string @default)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : @default;
        }

        private static bool GetBool(XmlElement element, string name, bool @default)
        {
            return element.HasAttribute(name) ? bool.Parse(element.GetAttribute(name)) : @default;
        }

        private static int GetInt(XmlElement element, string name)
        {
            return element.HasAttribute(name) ? int.Parse(element.GetAttribute(name), System.Globalization.CultureInfo.InvariantCulture) : 0;
        }

        private static float GetFloat(XmlElement element, string name, float @default)
        {
            return element.HasAttribute(name) ? float.Parse(element.GetAttribute(name), System.Globalization.CultureInfo.InvariantCulture) : @default;
        }

        private static T GetEnum<T>(XmlElement element, string name, T @default) where T : struct
        {
            return element.HasAttribute(name) ? (T)Enum.Parse(typeof(T), element.GetAttribute(name), true) : @default;
        }
    }
}
