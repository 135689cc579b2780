/*
 * Reads a whole stylesheet stream and registers one Style for each class it names. Parse strips
 * comments, matches each "selectors { body }" block, splits the body into lower-cased property
 * names with trimmed values, and applies the declarations in order to the style of every class in
 * the selector list. That style is created from Style.Default the first time its class appears.
 * Lengths are matched by LengthRegex and converted at 96 pixels per inch, or to points for font
 * sizes. Colours accept #rgb, #rrggbb, rgb(r,g,b), known colour names and transparent. Styles are
 * registered in order of first appearance, each after ResetFont.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace ZENBELIO.Documents.Etats.Styles
{
    /// <summary>
    /// Reads plain CSS class rules (".name { property: value; ... }") into styles named after the
    /// class. Each rule starts from Style.Default; a class named in several rules gets the
    /// properties of all of them, later ones winning. Comments are skipped; selectors without a
    /// class and unknown properties are ignored.
    /// </summary>
    public class CSSStyleParser : IStyleParser
    {
        /// <summary>
        /// 96 pixels per inch over 2.54 cm per inch: about 37.8 pixels per centimetre.
        /// </summary>
        private const float PixelsPerCentimeter = 96f / 2.54f;
        /// <summary>
        /// 96 pixels over 72 points per inch, so one point is 1.333 pixels and 12pt is 16px.
        /// </summary>
        private const float PixelsPerPoint = 96f / 72f;

        /// <summary>
        /// Lazy and Singleline, so each comment ends at its first closing mark, even across line
        /// breaks.
        /// </summary>
        private static readonly Regex CommentRegex = new Regex(@"/\*.*?\*/", RegexOptions.Singleline);
        /// <summary>
        /// The selectors group runs from after the previous brace to an opening brace, and the body
        /// runs up to the next closing brace, so a body never contains a brace.
        /// </summary>
        private static readonly Regex RuleRegex = new Regex(@"(?<selectors>[^{}]+)\{(?<body>[^}]*)\}", RegexOptions.Singleline);
        /// <summary>
        /// An optional minus, digits with an optional decimal part (".5" is accepted), then an
        /// optional unit; a bare number leaves the unit group empty, and anchoring at both ends
        /// makes "10px solid" fail.
        /// </summary>
        private static readonly Regex LengthRegex = new Regex(@"^(?<value>-?[0-9]*\.?[0-9]+)\s*(?<unit>%|px|pt|cm|mm|in|em)?$", RegexOptions.IgnoreCase);

        public void Parse(IModifiableStyleRepository repository, Stream file)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");
            if (file == null)
                throw new ArgumentNullException("file");

            string css;
            // Disposing the StreamReader also closes the stream the caller passed in.
            using (var reader = new StreamReader(file))
                css = reader.ReadToEnd();

            // Case-insensitive, so ".total" and ".Total" feed one style, which keeps the spelling
            // met first.
            var styles = new Dictionary<string, Style>(StringComparer.OrdinalIgnoreCase);
            // Records first-appearance order, which is then used for registration.
            var order = new List<Style>();
            foreach (Match rule in RuleRegex.Matches(CommentRegex.Replace(css, string.Empty)))
            {
                // Declarations are parsed once per rule and shared by every selector in its
                // comma-separated list.
                var declarations = ParseDeclarations(rule.Groups["body"].Value);
                foreach (var selector in rule.Groups["selectors"].Value.Split(','))
                {
                    var name = GetClassName(selector);
                    if (name == null)
                        continue;
                    Style style;
                    if (!styles.TryGetValue(name, out style))
                    {
                        // Later rules naming the same class keep modifying this same instance, so
                        // their declarations override earlier values.
                        styles.Add(name, style = Style.Default.Copy(name));
                        order.Add(style);
                    }
                    foreach (var declaration in declarations)
                        Apply(style, declaration.Key, declaration.Value);
                }
            }

            foreach (var style in order)
            {
                // ResetFont runs once per style, only after every rule has been applied.
                style.ResetFont();
                repository.Register(style);
            }
        }

        /// <summary>
        /// "td.Total" and ".Total" give "Total"; "table" gives null.
        /// </summary>
        private static string GetClassName(string selector)
        {
            var s = selector.Trim();
            // Only the last compound selector counts: "table td.Total" and "tr > .Total" both
            // reduce to the part after the last space or '>'.
            var space = s.LastIndexOfAny(new[] { ' ', '>' });
            if (space >= 0)
                s = s.Substring(space + 1);
            // Everything after the first dot is kept as the name, so "td.a.b" gives "a.b" and
            // ".Total:hover" gives "Total:hover"; a trailing dot gives null.
            var dot = s.IndexOf('.');
            if (dot < 0 || dot == s.Length - 1)
                return null;
            return s.Substring(dot + 1);
        }

        private static List<KeyValuePair<string, string>> ParseDeclarations(string body)
        {
            var result = new List<KeyValuePair<string, string>>();
            foreach (var declaration in body.Split(';'))
            {
                var colon = declaration.IndexOf(':');
                // Pieces with no colon, or with nothing before it, are dropped; this includes the
                // empty piece after a final ';'.
                if (colon <= 0)
                    continue;
                // Splitting at the first colon keeps any later colons inside the value; the
                // "!important" marker is removed so the rest is applied like any other value.
                var value = declaration.Substring(colon + 1).Replace("!important", string.Empty).Trim();
                result.Add(new KeyValuePair<string, string>(declaration.Substring(0, colon).Trim().ToLowerInvariant(), value));
            }
            return result;
        }

        private static void Apply(Style style, string property, string value)
        {
            // Keywords are compared in lower case; only font-family uses the original value, so it
            // keeps its case.
            var lower = value.ToLowerInvariant();
            switch (property)
            {
                case "font-family":
                    // Only the first family in the list is used, without its quotes: "'Arial',
                    // sans-serif" gives Arial.
                    style.FontFamily = value.Split(',')[0].Trim().Trim('"', '\'');
                    break;
                case "font-size":
                    float points;
                    // A size that does not parse leaves the previous size in place.
                    if (TryParsePoints(lower, out points))
                        style.FontSize = points;
                    break;
                case "font-weight":
                    int weight;
                    // Numeric weights of 600 and above count as bold, as do "bold" and "bolder";
                    // "normal" or 400 clear the flag.
                    var bold = lower == "bold" || lower == "bolder" || (int.TryParse(lower, out weight) && weight >= 600);
                    style.FontStyle = bold ? style.FontStyle | FontStyle.Bold : style.FontStyle & ~FontStyle.Bold;
                    break;
                case "font-style":
                    // Any value other than italic or oblique clears italic.
                    style.FontStyle = lower == "italic" || lower == "oblique" ? style.FontStyle | FontStyle.Italic : style.FontStyle & ~FontStyle.Italic;
                    break;
                case "text-decoration":
                    // A value without "underline" clears underline, whereas line-through only ever
                    // adds Strikeout and nothing in this parser clears it.
                    style.FontStyle = lower.Contains("underline") ? style.FontStyle | FontStyle.Underline : style.FontStyle & ~FontStyle.Underline;
                    if (lower.Contains("line-through"))
                        style.FontStyle |= FontStyle.Strikeout;
                    break;
                case "color":
                    // An unreadable colour keeps the current one.
                    style.Color = ParseColor(lower, style.Color);
                    break;
                case "background-color":
                case "background":
                    // The whole value must be a single colour: "#fff url(x)" has a hex part of the
                    // wrong length, so the current colour is kept.
                    style.BackColor = ParseColor(lower, style.BackColor);
                    break;
                case "text-align":
                    // Other values, such as "start", leave the alignment unchanged.
                    switch (lower)
                    {
                        case "left": style.HorizontalAlignement = HorizontalAlignement.Gauche; break;
                        case "right": style.HorizontalAlignement = HorizontalAlignement.Droite; break;
                        case "center": style.HorizontalAlignement = HorizontalAlignement.Centre; break;
                        case "justify": style.HorizontalAlignement = HorizontalAlignement.Bord; break;
                    }
                    break;
                case "vertical-align":
                    switch (lower)
                    {
                        case "top": style.VerticalAlignement = VerticalAlignement.Haut; break;
                        case "middle": style.VerticalAlignement = VerticalAlignement.Centre; break;
                        case "bottom": style.VerticalAlignement = VerticalAlignement.Bas; break;
                    }
                    break;
                case "width":
                    ApplyWidth(style, lower);
                    break;
                case "height":
                    float height;
                    // Height is stored in pixels; a percentage fails TryParsePixels and leaves the
                    // height unchanged.
                    if (TryParsePixels(lower, out height))
                        style.Height = height;
                    break;
                case "padding-left":
                case "margin-left":
                case "text-indent":
                    float indent;
                    // Left padding, left margin and text-indent all set the same indent, so the
                    // last one declared wins; the value is rounded to whole pixels, e.g. 1cm gives
                    // 38.
                    if (TryParsePixels(lower, out indent))
                        style.IndentPx = (int)Math.Round(indent);
                    break;
                case "white-space":
                    // Only nowrap and pre turn wrapping off; any other value turns it on.
                    style.WordWrap = lower != "nowrap" && lower != "pre";
                    break;
                case "border":
                    // The shorthand parses the same text for all four sides.
                    ApplyBorder(style.TopBorder, lower);
                    ApplyBorder(style.BottomBorder, lower);
                    ApplyBorder(style.LeftBorder, lower);
                    ApplyBorder(style.RightBorder, lower);
                    break;
                case "border-top":
                    ApplyBorder(style.TopBorder, lower);
                    break;
                case "border-bottom":
                    ApplyBorder(style.BottomBorder, lower);
                    break;
                case "border-left":
                    ApplyBorder(style.LeftBorder, lower);
                    break;
                case "border-right":
                    ApplyBorder(style.RightBorder, lower);
                    break;
            }
        }

        private static void ApplyWidth(Style style, string value)
        {
            if (value == "auto")
            {
                style.WidthType = SizeType.Automatic;
                return;
            }
            var match = LengthRegex.Match(value);
            if (!match.Success)
                return;
            var number = float.Parse(match.Groups["value"].Value, CultureInfo.InvariantCulture);
            // Percentages become a fraction: "25%" gives a Relative width of 0.25.
            if (match.Groups["unit"].Value == "%")
            {
                style.WidthType = SizeType.Relative;
                style.Width = number / 100.0;
            }
            else
            {
                float pixels;
                // Any other length is converted by TryParsePixels; a unitless "120" gives an
                // Absolute width of 120 pixels.
                if (TryParsePixels(value, out pixels))
                {
                    style.WidthType = SizeType.Absolute;
                    style.Width = pixels;
                }
            }
        }

        /// <summary>
        /// "1px solid #000", "3px double black", "none"; the parts may come in any order.
        /// </summary>
        private static void ApplyBorder(BorderLineStyle border, string value)
        {
            // Each border declaration restarts from a 1-pixel single solid line, so "dashed red"
            // still draws 1 pixel; the colour is not reset and keeps its earlier value unless a
            // colour word follows.
            border.Width = 1;
            border.DoubleDash = false;
            border.DashStyle = DashStyle.Solid;
            // Words are read in order, with later ones winning: "none 2px" ends with a width of 2.
            foreach (var part in value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                float width;
                switch (part)
                {
                    case "none":
                    case "hidden":
                        border.Width = 0;
                        break;
                    case "solid":
                        // Solid keeps the defaults set above.
                        break;
                    case "double":
                        border.DoubleDash = true;
                        break;
                    case "dashed":
                        border.DashStyle = DashStyle.Dash;
                        break;
                    case "dotted":
                        border.DashStyle = DashStyle.Dot;
                        break;
                    case "thin":
                        border.Width = 1;
                        break;
                    case "medium":
                        border.Width = 2;
                        break;
                    case "thick":
                        border.Width = 3;
                        break;
                    default:
                        // A word that is not a length is tried as a colour; an unknown word keeps
                        // the previous colour.
                        if (TryParsePixels(part, out width))
                            border.Width = width;
                        else
                            border.Color = ParseColor(part, border.Color);
                        break;
                }
            }
        }

        private static bool TryParsePixels(string value, out float pixels)
        {
            pixels = 0;
            var match = LengthRegex.Match(value.Trim());
            if (!match.Success)
                return false;
            // Unitless numbers count as pixels.
            var number = float.Parse(match.Groups["value"].Value, CultureInfo.InvariantCulture);
            switch (match.Groups["unit"].Value.ToLowerInvariant())
            {
                case "":
                case "px": pixels = number; return true;
                case "pt": pixels = number * PixelsPerPoint; return true;
                case "cm": pixels = number * PixelsPerCentimeter; return true;
                // One millimetre is a tenth of a centimetre, so 5mm gives about 18.9 pixels.
                case "mm": pixels = number * PixelsPerCentimeter / 10f; return true;
                case "in": pixels = number * 96f; return true;
                // em is measured against Style.Default's font size, not the style being built: one
                // em is that size in points times 4/3 pixels.
                case "em": pixels = number * Style.Default.FontSize * PixelsPerPoint; return true;
            }
            // Reached only for a unit the regex accepts but no case handles, i.e. "%".
            return false;
        }

        private static bool TryParsePoints(string value, out float points)
        {
            points = 0;
            var match = LengthRegex.Match(value.Trim());
            if (!match.Success)
                return false;
            var number = float.Parse(match.Groups["value"].Value, CultureInfo.InvariantCulture);
            // Point sizes pass straight through: "12pt" gives 12.
            if (match.Groups["unit"].Value.ToLowerInvariant() == "pt")
            {
                points = number;
                return true;
            }
            if (match.Groups["unit"].Value == "%")
            {
                // Percentages are taken of Style.Default's size, not of any other style: 150% of a
                // 10pt default would give 15pt.
                points = Style.Default.FontSize * number / 100f;
                return true;
            }
            float pixels;
            if (!TryParsePixels(value, out pixels))
                return false;
            // Other units go to pixels and back to points: "16px" gives 12pt and "1in" gives 72pt.
            points = pixels / PixelsPerPoint;
            return true;
        }

        private static Color ParseColor(string value, Color fallback)
        {
            // Gives Color.Empty rather than a colour with zero alpha.
            if (value == "transparent")
                return Color.Empty;
            if (value.StartsWith("#"))
            {
                var hex = value.Substring(1);
                // The three-digit form doubles each digit: "#1a3" becomes "11aa33".
                if (hex.Length == 3)
                    hex = new string(new[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
                int rgb;
                // Alpha is always 255, and the bytes are read from high to low as red, green and
                // blue: "#ff8000" gives 255, 128, 0.
                if (hex.Length == 6 && int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
                    return Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
                return fallback;
            }
            if (value.StartsWith("rgb("))
            {
                // The text after "rgb(" loses its closing parenthesis and is split on commas;
                // percentages or decimals fail int.TryParse, so the fallback is kept.
                var parts = value.Substring(4).TrimEnd(')').Split(',');
                int r, g, b;
                if (parts.Length == 3 && int.TryParse(parts[0].Trim(), out r) && int.TryParse(parts[1].Trim(), out g) && int.TryParse(parts[2].Trim(), out b))
                    return Color.FromArgb(r, g, b);
                return fallback;
            }
            // Color.FromName does not reject unknown names; it returns a colour whose IsKnownColor
            // is false, which is why the fallback check is needed.
            var named = Color.FromName(value);
            return named.IsKnownColor ? named : fallback;
        }
    }
}
