/*
 * Pairs a source and a destination version with the ordered actions that move data from one to the
 * other; Update runs them in turn for a given file.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Update
{
    public sealed class UpdateActionList
    {
        private readonly string _sourceVersion;
        private readonly string _destinationVersion;
        private readonly List<UpdateAction> _actions; 

        public UpdateActionList(string sourceVersion, string destinationVersion, IEnumerable<UpdateAction> actions)
        {
            if (string.IsNullOrEmpty(sourceVersion))
            {
                throw new ArgumentNullException("sourceVersion");
            }

            if (string.IsNullOrEmpty(destinationVersion))
            {
                throw new ArgumentNullException("destinationVersion");
            }

            // Versions compare ignoring case, as DataUpdateManager matches them, so no step leads
            // back to its own source.
            if (string.Equals(sourceVersion, destinationVersion, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException("source doit être différent de destination");
            }

            _sourceVersion = sourceVersion;
            _destinationVersion = destinationVersion;
            // The actions are copied into a private list, so later changes to the caller's
            // sequence have no effect; null means no actions.
            _actions = new List<UpdateAction>(actions ?? Enumerable.Empty<UpdateAction>());
        }

        /// <summary>
        /// The cast selects the IEnumerable constructor instead of this one, so the call does not
        /// recurse.
        /// </summary>
        public UpdateActionList(string sourceVersion, string destinationVersion, params UpdateAction[] actions) : this(sourceVersion, destinationVersion, (IEnumerable<UpdateAction>) actions)
        {
        }

        public string SourceVersion
        {
            get
            {
                return _sourceVersion;
            }
        }

        public string DestinationVersion
        {
            get
            {
                return _destinationVersion;
            }
        }

        /// <summary>
        /// Actions run in list order; if one throws, the rest are skipped and those already run
        /// stay applied.
        /// </summary>
        public void Update(string fileName)
        {
            foreach (UpdateAction updateAction in _actions)
            {
                updateAction.Update(fileName);
            }
        }
    }
}
