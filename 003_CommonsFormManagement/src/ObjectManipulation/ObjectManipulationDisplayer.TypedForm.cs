/*
 * Exposes the base displayer's form field as TForm; the getter casts it, and only code in this
 * assembly can set it.
 */
namespace Commons.FormManagement.ObjectManipulation {
	public abstract class ObjectManipulationDisplayer<TObject, TForm>
		:
		ObjectManipulationDisplayer<TObject>
			where TForm : ObjectManipulator
	{
		public new TForm Form {
			get { return (TForm)base.form; }
			internal set { base.form = value; }
		}
	} // class ObjectManipulationDisplayer<TObject, TForm>
} // namespace Commons.FormManagement.ObjectManipulation
