/*
 * Runs a delegate on the thread that owns an ISynchronizeInvoke object, going through Invoke when
 * called from any other thread.
 */
using System.ComponentModel;

namespace Commons.Utils.Invoker {
	public static class Invoker {
		private delegate void TryInvokeHandler(ISynchronizeInvoke obj, VoidInvoke methodBody);
		/// <summary>
		/// Invoke re-enters TryInvoke on the owning thread, where InvokeRequired is false, so the
		/// body runs there while the caller waits.
		/// </summary>
		private static readonly TryInvokeHandler TryInvokeDelegate = TryInvoke;

		public delegate void VoidInvoke();

		public static void TryInvoke(ISynchronizeInvoke obj, VoidInvoke methodBody) {
			if (obj.InvokeRequired) {
				obj.Invoke(TryInvokeDelegate, new object[] {
					obj,
					methodBody
				});
			} else
				methodBody();
		}
	}
}
