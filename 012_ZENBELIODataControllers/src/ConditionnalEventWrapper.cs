using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Controllers
{
    /// <summary>
    /// Wraps event handlers so that they run only while a condition holds. The same handler
    /// always gets the same wrapper, so it can be removed with -= as it was added.
    /// </summary>
    public class ConditionnalEventWrapper
    {
        private readonly Func<bool> condition;
        private readonly Dictionary<EventHandler, EventHandler> handlers = new Dictionary<EventHandler, EventHandler>();

        public ConditionnalEventWrapper(Func<bool> condition)
        {
            this.condition = condition;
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
                        if (condition())
                            handler(sender, e);
                    };
                    handlers.Add(handler, wrapper);
                }
                return wrapper;
            }
        }
    }
}
