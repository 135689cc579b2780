using System;

namespace ZENBELIO.Documents.Questionnaires
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    public class IFP
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal IFP()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("ZENBELIO.Documents.Questionnaires.IFP", typeof(IFP).Assembly);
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

        public static byte[] IFP10
        {
            get { return (byte[])ResourceManager.GetObject("IFP10", resourceCulture); }
        }

        public static byte[] IFP20
        {
            get { return (byte[])ResourceManager.GetObject("IFP20", resourceCulture); }
        }

        public static byte[] IFP30
        {
            get { return (byte[])ResourceManager.GetObject("IFP30", resourceCulture); }
        }
    }

    public static class IFPList
    {
        public static System.Collections.ArrayList getNames()
        {
            return new System.Collections.ArrayList()
            {
                "IFP10.doc",
                "IFP20.doc",
                "IFP30.doc"
            };
        }

        public static byte[] getResource(String fileName)
        {
            byte[] resource = null;

            switch (fileName)
            {
                case ("IFP10.doc"): resource = IFP.IFP10; break;
                case ("IFP20.doc"): resource = IFP.IFP20; break;
                case ("IFP30.doc"): resource = IFP.IFP30; break;
            }

            return resource;
        }

        public static String getName(String fileName)
        {
            String name = "";

            switch (fileName)
            {
                case ("IFP10.doc"): 
                    name = "IFP10 - Programme d’audit"; break;
                case ("IFP20.doc"):
                    name = "IFP20 - Programme de compilation"; break;
                case ("IFP30.doc"):
                    name = "IFP30 - Liste de contrôle sur la présentation et les informations à fournir"; break;
            }

            return name;
        }
    }
}
