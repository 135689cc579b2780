/*
 * Declares an attribute with no arguments or data, which only marks the element it is placed on.
 */
using System;

namespace Commons.Serialization.DAO
{
    public class ObjectSaverAttribute : Attribute
    {
        public ObjectSaverAttribute()
        {
        }
    }
}
