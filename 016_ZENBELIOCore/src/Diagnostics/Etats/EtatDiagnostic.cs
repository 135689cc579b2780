/*
 * Base for diagnostics that read financial statements. It requires an EtatFormulas at
 * construction, throwing ArgumentNullException on null, and exposes it read-only.
 */
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using System;

namespace ZENBELIO.Core.Diagnostics.Etats
{
    public abstract class EtatDiagnostic : Diagnostic
    {
        private readonly EtatFormulas _etatFormulas;

        public EtatFormulas EtatFormulas
        {
            get
            {
                return _etatFormulas;
            }
        }

        protected EtatDiagnostic(EtatFormulas _etatFormulas)
        {
            if((this._etatFormulas = _etatFormulas) == null)
                throw new ArgumentNullException("_etatFormulas");
        }
    }
}
