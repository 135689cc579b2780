namespace Commons.Print.Elements
{
    /// <summary>
    /// An element that takes no room on a page and only acts through ApplyBehaviour (page breaks,
    /// layout markers). Documents apply it instead of placing it.
    /// </summary>
    public interface INonPrintableElement : IElement
    {
    }
}
