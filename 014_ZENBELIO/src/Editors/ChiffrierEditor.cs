/*
 * Two small types. LinkedFilesWrapper holds one required ISousLigne. PartieEditor implements
 * IPartieEditor by passing a Partie to the form manager's Modify.
 */
using System;

using Commons.FormManagement.ObjectManipulation;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Chiffrier.Fiscal;
using Commons.FormManagement;

namespace ZENBELIO.Editors
{
    class LinkedFilesWrapper
    {
        #region SousLigne

        private readonly ISousLigne _sousLigne;

        #endregion

        #region SousLigne

        public LinkedFilesWrapper(ISousLigne sousLigne)
        {
            // Null is refused here, so SousLigne never returns null.
            if (sousLigne == null)
            {
                throw new ArgumentNullException("sousLigne");
            }
            _sousLigne = sousLigne;
        }

        public ISousLigne SousLigne
        {
            get { return _sousLigne; }
        }

        #endregion
    }

    public class PartieEditor : IPartieEditor
    {
        #region Fields

        private readonly IFormManager formManager;

        #endregion

        #region Constructors

        public PartieEditor(IFormManager formManager)
        {
            this.formManager = formManager;
        }

        #endregion

        #region IPartieEditor Members

        public void EditPartie(Partie partie)
        {
            // Editing is delegated entirely to the form manager chosen for Partie.
            formManager.Modify(partie);
        }

        #endregion
    }
}
