/*
 * Pairs a displayer with the control it shows, so a caller can obtain the display, work with its
 * Form and then call Show. The base FormType is typeof(object); the generic subclass reports its T
 * so the form manager can find that control's zone. Show delegates to Displayer, which must be
 * assigned first.
 */
using System;
using System.Windows.Forms;

namespace Commons.FormManagement
{
    public abstract class FormDisplayer : IDisplayer
    {
        protected Control form;
        
        internal IDisplayer Displayer { get; set; }
        internal Control Form { set { form = value; } }
        internal virtual Type FormType { get { return typeof(object); } }

        public void Show()
        {
            this.Displayer.Show();
        }
    }
    
    public abstract class FormDisplayer<T> : FormDisplayer where T : Control
    {
        public new T Form { get { return (T)form; } internal set { form = value; } }

        internal override Type FormType { get { return typeof(T); } }
    }
}
