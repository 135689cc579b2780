/*
 * Provides the base for every diagnostic check and the record of a single finding. Run empties one
 * list owned by the instance, passes it to the subclass through InternalRun, and returns that same
 * list. AddError and AddWarning, called during InternalRun, therefore put their entries into the
 * returned results.
 */
using System.Collections.Generic;

namespace ZENBELIO.Core.Diagnostics
{
    public abstract class Diagnostic
    {
        /// <summary>
        /// The sequence Run returns is this list itself, so a later Run clears what an earlier
        /// caller still holds.
        /// </summary>
        private readonly List<DiagnosticResult> results = new List<DiagnosticResult>();

        #region Protected properties and methods

        protected abstract void InternalRun(List<DiagnosticResult> results);

        /// <summary>
        /// Must be set before AddError or AddWarning is called, because DiagnosticResult rejects a
        /// null or empty group.
        /// </summary>
        protected string Group { get; set; }

        #endregion Protected properties and methods

        #region Public methods

        public IEnumerable<DiagnosticResult> Run()
        {
            results.Clear();
            InternalRun(results);
            return results;
        }

        public void AddError(string message, string shortcut)
        {
            results.Add(new DiagnosticResult(Result.Error, Group, shortcut, message));
        }

        public void AddWarning(string message, string shortcut)
        {
            results.Add(new DiagnosticResult(Result.Warning, Group, shortcut, message));
        }

        #endregion Public methods
    }

    public class DiagnosticResult
    {
        #region Public properties and methods

        public string Description { get; private set; }

        public string Group { get; private set; }

        public string Source { get; private set; }

        public Result Result { get; private set; }

        /// <summary>
        /// Each field is assigned inside its test and then checked, so an empty description or
        /// group also throws ArgumentNullException; the source may be null.
        /// </summary>
        public DiagnosticResult(Result Result, string Group, string _Source, string Description)
        {
            if(string.IsNullOrEmpty(this.Description = Description))
                throw new System.ArgumentNullException("Description");
            if(string.IsNullOrEmpty(this.Group = Group))
                throw new System.ArgumentNullException("Group");

            this.Result = Result;
            this.Source = _Source;
        }

        #endregion Public properties and methods
    }
}
