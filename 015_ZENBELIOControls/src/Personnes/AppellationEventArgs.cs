/*
 * Carries an Appellation between AppellationControl and the handlers of its create and edit
 * requests; the value starts as null.
 */
using System;

namespace ZENBELIO.Controls.Personnes
{
    public class AppellationEventArgs : EventArgs
    {
        private ZENBELIO.Data.Personnes.Appellation _Appellation;
        public ZENBELIO.Data.Personnes.Appellation Appellation
        {
            get { return _Appellation; }
            set { _Appellation = value; }
        }

        public AppellationEventArgs()
        {
            _Appellation = null;
        }
    }
}
