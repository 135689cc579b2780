/*
 * Three kinds of cell content, numbered 0 to 2, starting with SingleValue.
 */
using System;

namespace ZENBELIO.Documents.Etats.Modeles
{
    public enum CellType
    {
        SingleValue = 0x0,
        MultipleValues = 1,
        Boolean = 2
    }
}
