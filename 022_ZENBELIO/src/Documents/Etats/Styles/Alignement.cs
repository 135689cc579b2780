using System;

namespace ZENBELIO.Documents.Etats.Styles
{
    /// <summary>
    /// Flags enum: one horizontal value can be combined with one vertical value, for example Left |
    /// Top gives 0x9.
    /// </summary>
    [Flags]
    public enum Alignement
    {
        /// <summary>
        /// Conserve l'alignement de la pré-sélection.
        /// </summary>
        Inherit = 0x0,

        /// <summary>
        /// Aligne le contenu à gauche de la cellule.
        /// </summary>
        Left = 0x1,

        /// <summary>
        /// Aligne le contenu à droite de la cellule.
        /// </summary>
        Right = 0x2,

        /// <summary>
        /// Centre le contenu dans la cellule.
        /// </summary>
        Center = 0x4,

        /// <summary>
        /// Aligne le contenu vers le haut de la cellule.
        /// </summary>
        Top = 0x8,

        /// <summary>
        /// Aligne le contenu vers le bas de la cellule.
        /// </summary>
        Bottom = 0x10,

        /// <summary>
        /// Centre le contenu au centre de la cellule.
        /// </summary>
        Middle = 0x20,

        /// <summary>
        /// Justifie le contenu à gauche et à droite de la cellule.
        /// </summary>
        Justify = Left | Right,

        /// <summary>
        /// Conserve l'alignement du contenu.
        /// </summary>
        AllHorizontal = Left | Right | Center,

        /// <summary>
        /// Conserve l'alignement du contenu.
        /// </summary>
        AllVertical = Top | Bottom | Middle
    }
}
