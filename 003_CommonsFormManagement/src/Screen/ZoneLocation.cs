/*
 * Lists where a zone may sit: one of four sides, the document area, or floating.
 */
namespace Commons.FormManagement.Screen
{
    public enum ZoneLocation
    {
        Bottom,
        Top,
        Left,
        Right,
        Document,
        Float
    }
}
