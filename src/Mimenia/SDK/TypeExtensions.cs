/*
 * Reads a named static field by reflection; an unknown name throws NullReferenceException.
 */
using System;
using System.Reflection;

namespace Mimenia.SDK
{
    public static class TypeExtensions
    {
        public static T GetStaticFieldValue<T>( this Type _type, string _name, BindingFlags _flags )
        {
            return (T)_type.GetField( _name, _flags ).GetValue( null );
        }
    }
}
