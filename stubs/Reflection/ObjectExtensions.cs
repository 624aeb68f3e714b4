// Stand-in for the maker's Solribex.Reflection library, which can't be had: only the member
// that Solribex.Testing uses.
using System;

namespace Solribex.Reflection
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The object's runtime type.
        /// </summary>
        public static Type GetFullType(this object obj)
        {
            return obj.GetType();
        }
    }
}
