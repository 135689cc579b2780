using System;

namespace Commons.FormManagement.Navigation {
	/// <summary>
	/// Item used to display navigation options in a list.
	/// </summary>
	[Serializable]
	public class NavigationItem {
		/// <summary>
		/// Abreviation corresponding to the item.
		/// </summary>
		public string Abreviation { get; private set; }

		/// <summary>
		/// Description of the item.
		/// </summary>
		public string DisplayName { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="abreviation">
		///		The abbreviation of the navigation item. Not empty.
		/// </param>
		/// <param name="displayName">
		///		The displayed name of the navigation item. Not empty.
		/// </param>
		/// <exception cref="ArgumentException">
		///		<paramref name="abreviation"/> is <see cref="String.Empty" /> or <c>null</c>.
		///		-OR-
		///		<paramref name="displayName"/> is <see cref="String.Empty" /> or <c>null</c>.
		/// </exception>
		public NavigationItem(string abreviation, string displayName) {
            // Both values are required: the abbreviation is the key the list sorts and searches
            // on, and the display name fills the second column.
            if (string.IsNullOrEmpty(abreviation))
				throw new ArgumentException("abreviation must not be empty.", "abreviation");

			Abreviation = abreviation;

			// A failure here still aborts construction, so no item exists with only its
			// abbreviation set.
			if (string.IsNullOrEmpty(displayName))
				throw new ArgumentException("displayName must not be empty.", "displayName");

			DisplayName = displayName;
		} // NavigationItem
	} // NavigationItem
} // namespace Commons.FormManagement.Navigation
