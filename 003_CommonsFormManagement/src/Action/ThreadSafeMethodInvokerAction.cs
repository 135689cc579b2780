/*
 * A FormAction that runs a parameterless method on the thread that owns a given ISynchronizeInvoke
 * object, such as a control. Both constructor arguments are required, and a null one throws.
 */
#region Using Directives

using System;
using System.ComponentModel;

#endregion

namespace Commons.FormManagement.Action
{
    internal class ThreadSafeMethodInvokerAction : FormAction
    {
        #region ExecuteHandler delegate

        private delegate void ExecuteHandler();

        #endregion

        private readonly ExecuteHandler ExecuteDelegate;
        private readonly ISynchronizeInvoke obj;
        private readonly FormAction<EventArgs>.VoidMethod method;

        public ThreadSafeMethodInvokerAction(ISynchronizeInvoke obj, FormAction<EventArgs>.VoidMethod method)
        {
            ExecuteDelegate = Execute;

            if (obj == null)
            {
                throw new ArgumentException("obj");
            }

            this.obj = obj;

            if (method == null)
            {
                throw new ArgumentNullException("method");
            }
            this.method = method;
        }

        protected override void ExecuteInternal()
        {
            if (obj.InvokeRequired)
            {
                // Off the owner's thread, the delegate bound to Execute is passed to Invoke, which
                // blocks until the owner's thread has run it. On that thread the method is called
                // directly.
                obj.Invoke(ExecuteDelegate, new object[] { });
            }
            else
            {
                method.Invoke();
            }
        }
    }
}
