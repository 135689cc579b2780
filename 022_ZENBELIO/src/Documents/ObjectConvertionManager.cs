/*
 * Keeps a pair of delegates per exact Type that convert values to and from strings. SetConverters
 * wraps typed delegates into untyped ones stored under typeof(T). When no converter is stored, the
 * getters fall back to an identity from-string and a ToString-or-empty to-string. Any lookup
 * creates an empty entry on first use, and converters apply only to their exact Type, not to
 * derived types.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Documents
{
    public class ObjectConvertionManager : IObjectConvertionManager
    {
        public delegate object FromStringConvertion(string value);
        public delegate string ToStringConvertion(object value);

        private static readonly FromStringConvertion NoConvertionFromStringConvertion = (o) => o;
        private static readonly ToStringConvertion NoConvertionToStringConvertion = (o) => o == null ? string.Empty : o.ToString();

        public delegate T FromStringConvertion<out T>(string value);
        public delegate string ToStringConvertion<in T>(T value);

        public void SetConverters<T>(FromStringConvertion<T> fromStringConvertion, ToStringConvertion<T> toStringConvertion)
        {
            Converters converters = GetConverters(typeof(T));
            // A null string maps to null without calling the converter. A null delegate clears the
            // stored converter, so the default applies again.
            converters.ConvertFromString = fromStringConvertion == null ?
                null :
                value => value == null ? null : (object)fromStringConvertion(value);

            // Strings come back unchanged and null stays null, unlike the default, which gives an
            // empty string for null.
            if(toStringConvertion == null)
                converters.ConvertToString = null;
            else
                converters.ConvertToString = value => value is string ? value.ToString() : value == null ? null : toStringConvertion((T)value);
        }

        public FromStringConvertion GetConvertFromString(Type type)
        {
            return GetConverters(type).ConvertFromString ?? NoConvertionFromStringConvertion;
        }

        public ToStringConvertion GetConvertToString(Type type)
        {
            return GetConverters(type).ConvertToString ?? NoConvertionToStringConvertion;
        }


        private class Converters
        {
            public FromStringConvertion ConvertFromString;
            public ToStringConvertion ConvertToString;
        }

        private readonly Dictionary<Type, Converters> converterRepository = new Dictionary<Type, Converters>();
        private Converters GetConverters(Type type)
        {
            Converters c;
            if (!converterRepository.TryGetValue(type, out c))
                converterRepository.Add(type, c = new Converters());
            return c;
        }
    }
}
