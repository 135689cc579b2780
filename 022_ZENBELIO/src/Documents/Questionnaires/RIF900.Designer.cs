namespace ZENBELIO.Documents.Questionnaires
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    public class RIF900
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal RIF900()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("ZENBELIO.Documents.Questionnaires.RIF900", typeof(RIF900).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static byte[] RIF001 { get { return (byte[])ResourceManager.GetObject("RIF001", resourceCulture); } }
        public static byte[] RIF905 { get { return (byte[])ResourceManager.GetObject("RIF905", resourceCulture); } }
        public static byte[] RIF906 { get { return (byte[])ResourceManager.GetObject("RIF906", resourceCulture); } }
        public static byte[] RIF907 { get { return (byte[])ResourceManager.GetObject("RIF907", resourceCulture); } }
        public static byte[] RIF908 { get { return (byte[])ResourceManager.GetObject("RIF908", resourceCulture); } }
        public static byte[] RIF909 { get { return (byte[])ResourceManager.GetObject("RIF909", resourceCulture); } }
        public static byte[] RIF910 { get { return (byte[])ResourceManager.GetObject("RIF910", resourceCulture); } }
        public static byte[] RIF911 { get { return (byte[])ResourceManager.GetObject("RIF911", resourceCulture); } }
        public static byte[] RIF912 { get { return (byte[])ResourceManager.GetObject("RIF912", resourceCulture); } }
        public static byte[] RIF913 { get { return (byte[])ResourceManager.GetObject("RIF913", resourceCulture); } }
        public static byte[] RIF959 { get { return (byte[])ResourceManager.GetObject("RIF959", resourceCulture); } }
        public static byte[] RIF960 { get { return (byte[])ResourceManager.GetObject("RIF960", resourceCulture); } }
        public static byte[] RIF962 { get { return (byte[])ResourceManager.GetObject("RIF962", resourceCulture); } }
        public static byte[] RIF963 { get { return (byte[])ResourceManager.GetObject("RIF963", resourceCulture); } }
        public static byte[] RIF964 { get { return (byte[])ResourceManager.GetObject("RIF964", resourceCulture); } }
        public static byte[] RIF965 { get { return (byte[])ResourceManager.GetObject("RIF965", resourceCulture); } }
        public static byte[] RIF966 { get { return (byte[])ResourceManager.GetObject("RIF966", resourceCulture); } }
        public static byte[] RIF967 { get { return (byte[])ResourceManager.GetObject("RIF967", resourceCulture); } }
        public static byte[] RIF968 { get { return (byte[])ResourceManager.GetObject("RIF968", resourceCulture); } }
        public static byte[] RIF971 { get { return (byte[])ResourceManager.GetObject("RIF971", resourceCulture); } }
        public static byte[] RIF972 { get { return (byte[])ResourceManager.GetObject("RIF972", resourceCulture); } }
        public static byte[] RIF973 { get { return (byte[])ResourceManager.GetObject("RIF973", resourceCulture); } }
    }

    public static class RIF900List
    {
        public static System.Collections.ArrayList getNames()
        {
            return new System.Collections.ArrayList()
            {
                "RIF001.doc",
                "RIF905.doc",
                "RIF906.doc",
                "RIF907.doc",
                "RIF908.doc",
                "RIF909.doc",
                "RIF910.doc",
                "RIF911.doc",
                "RIF912.doc",
                "RIF913.doc",
                "RIF959.doc",
                "RIF960.doc",
                "RIF962.doc",
                "RIF963.doc",
                "RIF964.doc",
                "RIF965.doc",
                "RIF966.doc",
                "RIF967.doc",
                "RIF968.doc",
                "RIF971.doc",
                "RIF972.doc",
                "RIF973.doc"
            };
        }

        public static byte[] getResource(string fileName)
        {
            byte[] resource = null;

            switch (fileName)
            {
                case ("RIF001.doc"): resource = RIF900.RIF001; break;
                case ("RIF905.doc"): resource = RIF900.RIF905; break;
                case ("RIF906.doc"): resource = RIF900.RIF906; break;
                case ("RIF907.doc"): resource = RIF900.RIF907; break;
                case ("RIF908.doc"): resource = RIF900.RIF908; break;
                case ("RIF909.doc"): resource = RIF900.RIF909; break;
                case ("RIF910.doc"): resource = RIF900.RIF910; break;
                case ("RIF911.doc"): resource = RIF900.RIF911; break;
                case ("RIF912.doc"): resource = RIF900.RIF912; break;
                case ("RIF913.doc"): resource = RIF900.RIF913; break;
                case ("RIF959.doc"): resource = RIF900.RIF959; break;
                case ("RIF960.doc"): resource = RIF900.RIF960; break;
                case ("RIF962.doc"): resource = RIF900.RIF962; break;
                case ("RIF963.doc"): resource = RIF900.RIF963; break;
                case ("RIF964.doc"): resource = RIF900.RIF964; break;
                case ("RIF965.doc"): resource = RIF900.RIF965; break;
                case ("RIF966.doc"): resource = RIF900.RIF966; break;
                case ("RIF967.doc"): resource = RIF900.RIF967; break;
                case ("RIF968.doc"): resource = RIF900.RIF968; break;
                case ("RIF971.doc"): resource = RIF900.RIF971; break;
                case ("RIF972.doc"): resource = RIF900.RIF972; break;
                case ("RIF973.doc"): resource = RIF900.RIF973; break;
            }

            return resource;
        }

        public static string getName(string fileName)
        {
            string name = "";

            switch (fileName)
            {
                case ("RIF001.doc"): name = "RIF001 - Index\u00A0— Référentiel d’information financière"; break;
                case ("RIF905.doc"): name = "RIF905 - Normes comptables pour les entreprises à capital fermé – À lire en premier lieu"; break;
                case ("RIF906.doc"): name = "RIF906 - RIF — NCECF — Généralités"; break;
                case ("RIF907.doc"): name = "RIF907 - Feuille de travail RIF — Première application des NCECF"; break;
                case ("RIF908.doc"): name = "RIF908 - Feuille de travail RIF — NCECF — Impôts sur les bénéfices"; break;
                case ("RIF909.doc"): name = "RIF909 - Feuille de travail RIF — NCECF\u00A0— Placements à long terme"; break;
                case ("RIF910.doc"): name = "RIF910 - Feuille de travail RIF\u00A0— NCECF — Contrats de location"; break;
                case ("RIF911.doc"): name = "RIF911 - Feuille de travail RIF — NCECF\u00A0— Écarts d’acquisition et actifs incorporels"; break;
                case ("RIF912.doc"): name = "RIF912 - Feuille de travail RIF\u00A0— NCECF — Avantages sociaux futurs"; break;
                case ("RIF913.doc"): name = "RIF913 - Feuille de travail RIF\u00A0— NCECF — Indications supplémentaires"; break;
                case ("RIF959.doc"): name = "RIF959 - PCGR canadiens actuels – À lire en premier lieu"; break;
                case ("RIF960.doc"): name = "RIF960 - RIF — PCGR actuels — Généralités"; break;
                case ("RIF962.doc"): name = "RIF962 - Feuille de travail RIF — Impôts sur le résultat"; break;
                case ("RIF963.doc"): name = "RIF963 - Feuille de travail RIF\u00A0— Placements à long terme"; break;
                case ("RIF964.doc"): name = "RIF964 - Feuille de travail RIF — Contrats de location"; break;
                case ("RIF965.doc"): name = "RIF965 - Feuille de travail RIF\u00A0— Frais reportés, actifs incorporels"; break;
                case ("RIF966.doc"): name = "RIF966 - Feuille de travail RIF\u00A0— Avantages sociaux futurs"; break;
                case ("RIF967.doc"): name = "RIF967 - Feuille de travail RIF\u00A0— Instruments financiers"; break;
                case ("RIF968.doc"): name = "RIF968 - Feuille de travail RIF\u00A0— Indications supplémentaires"; break;
                case ("RIF971.doc"): name = "RIF971 - Feuille de travail RIF\u00A0— Première application des NCOSBL"; break;
                case ("RIF972.doc"): name = "RIF972 - Feuille de travail RIF — Normes comptables pour les OSBL"; break;
                case ("RIF973.doc"): name = "RIF973 - RIF — PCGR actuels — OSBL"; break;
            }

            return name;
        }
    }
}
