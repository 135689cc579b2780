/*
 * FormTypes declares the two Document types used by the mission forms, both sharing one portrait
 * PageSettings instance.
 */
using System.Drawing.Printing;

namespace ZENBELIO.Documents.MissionExamen
{
    public static class FormTypes
    {
        /// <summary>
        /// Margins are (left, right, top, bottom) in hundredths of an inch: 1 inch at the sides and
        /// bottom and 0.75 inch at the top. Both Document fields reference this same object, so
        /// changing it changes both.
        /// </summary>
        private static readonly PageSettings DefaultPageSettings = new PageSettings
        {
            Landscape = false,
            Margins = new Margins(100, 100, 75, 100)
        };


        public static readonly Document ImportanceRelative = new Document("ImportanRelative", "Seuil de signification")
        {
            PageSettings = DefaultPageSettings
        };

            public static readonly Document ComprehensionNatureEntite = new Document("ComprehensionNatureEntite", "Comprehension de la nature de l'entité")
        {
            PageSettings = DefaultPageSettings

        };

    }
}
