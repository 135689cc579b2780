namespace Commons.FormManagement.ObjectManipulation {
	/// <summary>
	/// Object used to give the user a selection of objects.
	/// </summary>
	/// <remarks>
	/// <see cref="ObjectManipulator.ManipulationCompleted" /> must be
	/// correctly implemented for user input validation.
	/// </remarks>
	public class ObjectSelector : ObjectManipulator , IObjectSelector {
		/// <summary>
		/// Constructor.
		/// </summary>
		protected ObjectSelector() : base()
			{ /* Nothing to do */ }


		/// <summary>
		/// The selected object if only one item is selected,
		/// a <c>IEnumerable</c> of objects if multiple items are selected.
		/// </summary>
		public object Selected { get; protected set; }

		/// <summary>
		/// Gets the selected object with the concerned type.
		/// </summary>
		/// <typeparam name="TObject">The type of the selected object to get.</typeparam>
		public TObject GetSelected<TObject>() { return (TObject)Selected; }
	} // class ObjectSelector
} // namespace Commons.FormManagement.ObjectManipulation
