/*
 * Gives the content table a section row with a light grey background and bold text. Its Cells
 * value holds only the section title as Description, leaving every other cell unset. The rest of
 * the row comes from ContentElementBase through these overrides.
 */
using ZENBELIO.Data.Chiffrier;
using System;
using System.Drawing;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier
{
    public class SectionElement : ContentElementBase
    {
        private readonly ISection _section;
        private readonly Font _font;

        public SectionElement(ISection section, VisibilityOptions visibilityOptions) : base(visibilityOptions)
        {
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }

            _section = section;
            _font = new Font(BaseFont, FontStyle.Bold);
        }

        protected override Color BackgroundColor
        {
            get { return Color.LightGray; }
        }

        protected override Font TextFont
        {
            get { return _font; }
        }

        protected override Cells GetCells()
        {
            return new Cells
            {
                Description = _section.Titre,
            };
        }
    }
}
