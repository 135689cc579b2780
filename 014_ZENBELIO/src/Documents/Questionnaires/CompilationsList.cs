using System;
using System.Collections;

namespace ZENBELIO.Documents.Questionnaires
{
    /// <summary>
    /// Catalogue of the embedded compilation-engagement templates (022's Compilations resources),
    /// as the questionnaire menu reads it: the file names in menu order, the template bytes of a
    /// file name and its menu title. As in the other questionnaire lists, the file name is the key
    /// of all three; an unknown name gives null bytes and an empty title.
    /// </summary>
    public static class CompilationsList
    {
        public static ArrayList getNames()
        {
            return new ArrayList
            {
                "C110.doc",
                "C210.doc",
                "C290.doc",
                "C305.doc",
                "C310.doc",
                "C390.doc",
                "C395.doc"
            };
        }

        public static byte[] getResource(String fileName)
        {
            byte[] resource = null;

            switch (fileName)
            {
                case ("C110.doc"): resource = Compilations.C110; break;
                case ("C210.doc"): resource = Compilations.C210; break;
                case ("C290.doc"): resource = Compilations.C290; break;
                case ("C305.doc"): resource = Compilations.C305; break;
                case ("C310.doc"): resource = Compilations.C310; break;
                case ("C390.doc"): resource = Compilations.C390; break;
                case ("C395.doc"): resource = Compilations.C395; break;
            }

            return resource;
        }

        /// <summary>
        /// The title shown in the menu: the form's code, the file name without its extension.
        /// </summary>
        public static String getName(String fileName)
        {
            return getNames().Contains(fileName) ? System.IO.Path.GetFileNameWithoutExtension(fileName) : "";
        }
    }
}
