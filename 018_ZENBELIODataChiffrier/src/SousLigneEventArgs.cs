using System;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Classe décrivant les arguments pour un événement sur une sous ligne.
    /// </summary>
    public class SousLigneEventArgs : EventArgs
    {
        /// <summary>
        /// Retourner la sous-ligne liée.
        /// </summary>
        public ISousLigne SousLigne
        {
            get;
            // The setter is private, so the sub-line cannot change after the event is raised. Null
            // is not rejected.
            private set;
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="sousLigne">La sous-ligne liée.</param>
        public SousLigneEventArgs(ISousLigne sousLigne)
        {
            SousLigne = sousLigne;
        }

    }
}
