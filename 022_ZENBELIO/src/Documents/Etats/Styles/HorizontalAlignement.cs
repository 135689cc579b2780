using System;

namespace ZENBELIO.Documents.Etats.Styles
{
    /// <summary>
    /// Horizontal part of an Alignement (same bit values): Bord is justified (both edges).
    /// </summary>
    [Flags]
    public enum HorizontalAlignement
    {
        Gauche = Alignement.Left,
        Droite = Alignement.Right,
        Centre = Alignement.Center,
        Bord = Gauche | Droite
    }
}
