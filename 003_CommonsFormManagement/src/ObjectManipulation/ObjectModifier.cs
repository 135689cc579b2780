using System;

namespace Commons.FormManagement.ObjectManipulation {
	/// <summary>
	/// The object is not a copy of be object given to
	/// the modifier. The <see cref="Object"/> property cannot
	/// be modified outside an object manipulation.
	/// </summary>
	public class ObjectModifier : ObjectManipulator , IObjectModifier {
		/// <summary>
		/// Constructor.
		/// </summary>
		protected ObjectModifier() : base()
			{ /* Nothing to do */ }


		/// <summary>
		///  Initializes the control.
		/// </summary>
		public virtual void Initialize(object obj) {
			// Stores the reference itself, so changes made through the modifier reach the caller's
			// object. Overrides that skip this call leave Object as it was.
			Object = obj;
		} // Initialize


		/// <summary>
		/// The object manipulated by the modifier.
		/// </summary>
		public object Object { get; protected set; }

		/// <summary>
		/// Gets the object with the concerned type.
		/// </summary>
		/// <typeparam name="TObject">The type of the object to get.</typeparam>
		public TObject GetObject<TObject>() { return (TObject)Object; }
	} // class ObjectModifier
} // namespace Commons.FormManagement.ObjectManipulation
