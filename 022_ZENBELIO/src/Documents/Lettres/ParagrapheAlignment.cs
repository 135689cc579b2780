/*
 * Paragraph alignment choices, numbered 0 to 3, from left through justified.
 */
namespace ZENBELIO.Documents.Lettres
{
    public enum ParagrapheAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Justified = 3
    }
}
