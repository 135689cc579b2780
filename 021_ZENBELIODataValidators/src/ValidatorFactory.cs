/*
 * Static registry mapping a model type to the validator type that wraps it. It is prefilled with
 * six pairs in the static constructor and extended through AddValidator. Both GetValidator
 * overloads return the object itself when it already is a validator of the requested kind.
 * Otherwise they create the mapped validator with Activator, passing the object as the single
 * constructor argument. Lookup uses the generic type argument, not the object's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons;

namespace ZENBELIO.Data.Validators
{
    /// <summary>
    /// Fabrique de validateurs pour les différents éléments.
    /// </summary>
    public static class ValidatorFactory
    {
        #region Fields
        private static Dictionary<Type, Type> _ValidatorMap;

        #endregion

        #region Constructors
        static ValidatorFactory()
        {
            _ValidatorMap = new Dictionary<Type, Type>();

            _ValidatorMap.Add(typeof(ZENBELIO.Data.Coordonnees.Adresses.Adresse), typeof(ZENBELIO.Data.Validators.Coordonnees.Adresses.AdresseValidator));
            _ValidatorMap.Add(typeof(ZENBELIO.Data.Coordonnees.Adresses.IAdresseAutre), typeof(ZENBELIO.Data.Validators.Coordonnees.Adresses.AdresseAutreValidator));
            _ValidatorMap.Add(typeof(ZENBELIO.Data.Coordonnees.Adresses.IAdresseCA), typeof(ZENBELIO.Data.Validators.Coordonnees.Adresses.AdresseCAValidator));
            _ValidatorMap.Add(typeof(ZENBELIO.Data.Coordonnees.Adresses.IAdresseUS), typeof(ZENBELIO.Data.Validators.Coordonnees.Adresses.AdresseUSValidator));

            _ValidatorMap.Add(typeof(ZENBELIO.Data.Personnes.IPersonne), typeof(ZENBELIO.Data.Validators.Personnes.PersonneValidator));

            _ValidatorMap.Add(typeof(ZENBELIO.Data.Coordonnees.IInformationsContact), typeof(ZENBELIO.Data.Validators.Coordonnees.InformationContactValidator));
        }
        #endregion

        /// <summary>
        /// Méthode pour ajouter un validateurs pour les objets de type _ObjectType.
        /// </summary>
        public static void AddValidator(Type _ObjectType, Type _ObjectValidatorType)
        {
            // Each model type may be registered once, built-in ones included; a second
            // registration throws ValidatorFactoryException.
            if (!_ValidatorMap.ContainsKey(_ObjectType))
            {
                _ValidatorMap.Add(_ObjectType, _ObjectValidatorType);
            }
            else
                throw new ValidatorFactoryException("Un validateur pour le type '" + _ObjectType.ToString() + "' a déjà été ajouté");

        }

        /// <summary>
        /// Méthode pour obtenir le validateur pour un objet
        /// </summary>
        public static IValidator<T> GetValidator<T>(T _obj)
        {
            // Lets callers pass an object that already is a validator, such as a WorkModel,
            // without wrapping it a second time.
            if (_obj is IValidator<T>)
            {
                return _obj.Cast<IValidator<T>>();
            }
            else if (_ValidatorMap.ContainsKey(typeof(T)))
            {
                // GetValidator<IAdresseCA>(x) creates AdresseCAValidator(x) whatever x's own class
                // is, because the key is typeof(IAdresseCA).
                return Activator.CreateInstance(_ValidatorMap[typeof(T)], _obj).Cast<IValidator<T>>();
            }
            throw new ValidatorFactoryException("Le validateur pour le type '" + typeof(T).ToString() + "' n'existe pas ou n'a pas été ajouté.");
        }

        public static U GetValidator<T, U>(T _obj)
            where U : IValidator<T>
        {
            // Same flow as the overload above, but the shortcut test and the result use the
            // concrete validator type U.
            if (_obj is U)
                return _obj.Cast<U>();
            else if (_ValidatorMap.ContainsKey(typeof(T)))
            {
                return Activator.CreateInstance(_ValidatorMap[typeof(T)], _obj).Cast<U>();
            }
            throw new ValidatorFactoryException("Le validateur pour le type '" + typeof(T).ToString() + "' n'existe pas ou n'a pas été ajouté.");
        }
    }

    /// <summary>
    /// Thrown for duplicate registrations and for types with no mapped validator.
    /// </summary>
    public class ValidatorFactoryException : Exception
    {
        public ValidatorFactoryException(string _message)
            : base(_message)
        {
        }
    }
}
