using System;

namespace Chiffrier.Etats
{
    /// <summary>
    /// Cells of a statement line typed by hand; bit 128 holds a check box's state.
    /// </summary>
    [Flags]
    public enum ColonnesManuelles
    {
        Aucune = 0,
        Description = 1,
        Courante = 2,
        Precedente = 4,
        Col3 = 8,
        Col4 = 16,
        Col5 = 32,
        Col6 = 64,
        CaseCochee = 128
    }
}
