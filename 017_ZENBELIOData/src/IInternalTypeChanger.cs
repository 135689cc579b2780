using System;

namespace ZENBELIO.Data
{
    /// <summary>
    /// Permet de concerctiser la changement de type interne.
    /// </summary>
    public interface IInternalTypeChanger<T>
    {

        /// <summary>
        /// Change le type interne de cette instance.
        /// </summary>
        /// <typeparam name="U">Le nouveau type interne</typeparam>
        void ChangeTypeTo<U>() where U: T;

        /// <summary>
        /// Retourne cette instance comme une instance de type U.
        /// </summary>
        /// <typeparam name="U">Le type à retourner.</typeparam>
        /// <returns>Cette instance sous forme de type U</returns>
        U GetAs<U>() where U : T;

		/// <summary>
		/// Survient lorsque le type interne change.
		/// </summary>
		event EventHandler<InternalTypeChangedEventArgs<T>> InternalTypeChanged;
    }
}
