// Stand-in for the maker's core array helper, which can't be had: only the member that
// Solribex.Testing uses.
using System;

namespace Solribex
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// A new array holding first's items, then second's.
        /// </summary>
        public static T[] Concat<T>(this T[] first, T[] second)
        {
            var result = new T[first.Length + second.Length];
            Array.Copy(first, result, first.Length);
            Array.Copy(second, 0, result, first.Length, second.Length);
            return result;
        }
    }
}
