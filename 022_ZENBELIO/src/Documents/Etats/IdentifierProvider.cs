/*
 * Maps types to identification delegates and turns any value into a string identifier using the
 * first registered type it matches.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats
{
    public class IdentifierProvider : IModifiableIdentifierProvider
    {
        private readonly Dictionary<Type, Identification<Object>> _identifications;

        public IdentifierProvider()
        {
            _identifications = new Dictionary<Type, Identification<object>>();
        }

        public void Add<T>(Identification<T> identification)
        {
            // The typed delegate is wrapped with a cast; registering the same type twice makes
            // Dictionary.Add throw.
            _identifications.Add(typeof(T), (value) => identification((T)value));
        }

        public string GetIdentification<T>(T value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var searchTypeFrom = value.GetType();

            // Base types and interfaces match too, and with several matches dictionary enumeration
            // order decides. A null value gives an empty string, and no match gives the hash code.
            foreach (var kv in _identifications)
            { 
                if(kv.Key.IsAssignableFrom(searchTypeFrom))
                {
                    return kv.Value(value);
                }
            }

            return value.GetHashCode().ToString();
        }
    }
}
