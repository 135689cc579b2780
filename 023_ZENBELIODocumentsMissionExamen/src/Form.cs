/*
 * A Form pairs a built Etat document with an id, preparer and reviewer names, a section label and
 * an optional copy callback, and is handed to the feuilles DAO through IFeuille. The section falls
 * back to the default given at construction until a non-empty manual value is assigned.
 */
using System;
using ZENBELIO.Data.Dao.Feuilles;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Documents.MissionExamen
{
    public class Form : IFeuille
    {
        private readonly Action copyValues;
        private readonly string defaultSection;
        private string manualSection;

        public string RevisedBy { get; set; }

        public string PreparedBy { get; set; }

        public int ID { get; private set; }

        public string Section
        {
            get
            {
                // A null or empty manual value makes the getter return defaultSection again; e.g.
                // with default "420", manual "" gives "420" and manual "421" gives "421".
                if (string.IsNullOrEmpty(manualSection))
                {
                    return defaultSection;
                }

                return manualSection;
            }
            set
            {
                manualSection = value;
            }
        }

        public Etat Document { get; set; }

        public bool CanCopyValue { get; set; }

        public Form(int id, Etat document, Action copyValues, string defaultSection)
        {
            ID = id;
            Document = document;
            this.copyValues = copyValues;
            this.defaultSection = defaultSection;
        }

        public void CopyValues()
        {
            // A null callback makes this a no-op; CanCopyValue is set separately and is not
            // checked here.
            if (copyValues != null)
            {
                copyValues();
            }
        }
    }
}
