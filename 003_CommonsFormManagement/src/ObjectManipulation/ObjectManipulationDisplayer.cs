/*
 * Base for caller-supplied displayers. FormManagerDisplayers fills Displayer and Form, and Show
 * then delegates to that internal displayer.
 */
namespace Commons.FormManagement.ObjectManipulation
{
    /**
     * Listeners afin d'avoir d'autres actions en plus.
     */
    public abstract class ObjectManipulationDisplayer<TObject> : IDisplayer<TObject>
    {
        internal IDisplayer<TObject> Displayer { get; set; }
        internal ObjectManipulator Form { set { this.form = value; } }
        protected ObjectManipulator form;

        public TObject Show()
        {
            return this.Displayer.Show();
        }
    }
}
