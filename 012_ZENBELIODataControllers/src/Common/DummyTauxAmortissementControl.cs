/*
 * Inert ITauxAmortissementControl: TauxAmortissement always reads TauxAmortissement.Zero, Enabled
 * and InvokeRequired read false, and the setters keep nothing.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Controllers.Common
{
        class DummyTauxAmortissementControl : ITauxAmortissementControl
    {
        /// <summary>
        /// Single shared instance; the class has no other fields.
        /// </summary>
        public static readonly DummyTauxAmortissementControl Default = new DummyTauxAmortissementControl();

        #region ITauxAmortissementControl Members

        public bool Enabled
        {
            get
            {
                return false;                
            }
            set
            {
            }
        }

        public bool InvokeRequired
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The delegate is never called; the result is null.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        public TauxAmortissement TauxAmortissement
        {
            get
            {
                // Zero comes back even right after another rate is assigned.
                return TauxAmortissement.Zero;
            }
            set
            {
            }
        }

        public event EventHandler TauxAmortissementChanged;

        #endregion
    }
}
