/*
 * Base class for TEDF equations: it stores the TEDFValues given to its constructor and exposes
 * them read-only to code in the same assembly.
 */
using ZENBELIO.Data.Types;


namespace ZENBELIO.Core.ImportExport.Export.TEDF {
    public abstract class TEDFEquation {

        private TEDFValues _Values;

        internal TEDFValues Values
        {
            get
            {
                return _Values;
            }
        }

        protected TEDFEquation(TEDFValues _Values) {
            this._Values = _Values;
        }
    }
}
