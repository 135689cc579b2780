using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Controllers
{
    /// <summary>
    /// Wraps event handlers so that an action runs before each call and another after it (even
    /// when the handler throws). The same handler always gets the same wrapper, so it can be
    /// removed with -= as it was added.
    /// </summary>
    public class ActionEventWrapper
    {
        private readonly Action before;
        private readonly Action after;
        private readonly Dictionary<EventHandler, EventHandler> handlers = new Dictionary<EventHandler, EventHandler>();

        public ActionEventWrapper(Action before, Action after)
        {
            this.before = before;
            this.after = after;
        }

        public EventHandler GetHandler(EventHandler handler)
        {
            lock (handlers)
            {
                EventHandler wrapper;
                if (!handlers.TryGetValue(handler, out wrapper))
                {
                    wrapper = (sender, e) =>
                    {
                        before();
                        try
                        {
                            handler(sender, e);
                        }
                        finally
                        {
                            after();
                        }
                    };
                    handlers.Add(handler, wrapper);
                }
                return wrapper;
            }
        }
    }
}
