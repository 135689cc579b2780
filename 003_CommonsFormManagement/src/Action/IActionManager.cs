/*
 * Declares factory methods that each return a FormAction to quit, show a message or form, prepare
 * a displayer, or run a custom callback.
 */
using System;

namespace Commons.FormManagement.Action
{
    public interface IActionManager
    {
        FormAction Quit();

        FormAction DisplayMessage(string message);

        FormAction Show<TForm>();

        FormAction PrepareShow<TDisplayer>(Action<TDisplayer> action) where TDisplayer: FormDisplayer, new();

        FormAction Custom(FormAction<EventArgs>.VoidMethod method);

        FormAction Custom(EventHandler handler);

    }
}
