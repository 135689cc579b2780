using System;

namespace ZENBELIO.Documents.Etats.Styles
{
    /// <summary>
    /// Vertical part of an Alignement (same bit values).
    /// </summary>
    [Flags]
    public enum VerticalAlignement
    {
        Haut = Alignement.Top,
        Bas = Alignement.Bottom,
        Centre = Alignement.Middle
    }
}
