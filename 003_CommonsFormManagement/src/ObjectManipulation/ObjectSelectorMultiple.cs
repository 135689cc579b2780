using System.Collections.Generic;

namespace Commons.FormManagement.ObjectManipulation {
	/// <summary>
	/// Object used to give the user a selection of objects.
	/// </summary>
	/// <remarks>
	/// <see cref="ObjectManipulator.ManipulationCompleted" /> must be
	/// correctly implemented for user input validation.
	/// </remarks>
	public class ObjectSelectorMultiple : ObjectSelector , IObjectSelectorMultiple {
		/// <summary>
		/// Constructor.
		/// </summary>
		protected ObjectSelectorMultiple() : base()
			{ /* Nothing to do */ }


		/// <summary>
		/// Gets the selected objects with the concerned type.
		/// </summary>
		/// <typeparam name="TObject">The type of the selected objects to get.</typeparam>
		public IEnumerable<TObject> GetSelectedMultiple<TObject>() {
			// No selection yields a new empty list rather than null.
			if (Selected == null)
				return new List<TObject>();

			// Returns a one-element list when Selected holds a single object that is not itself
			// an IEnumerable of TObject.
			if (!(Selected is IEnumerable<TObject>))
				return new List<TObject> { (TObject)Selected };
			return (IEnumerable<TObject>)Selected;
		} // GetSelectedMultiple
	} // class ObjectSelectorMultiple
} // namespace Commons.FormManagement.ObjectManipulation
