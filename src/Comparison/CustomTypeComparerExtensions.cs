/*
 * Adds a DateTimeComparer, built on the root comparer from RootComparerFactory, to a list of
 * custom comparers for CompareNetObjects.
 */
using System.Collections.Generic;
using KellermanSoftware.CompareNetObjects;
using KellermanSoftware.CompareNetObjects.TypeComparers;

namespace Solribex.Testing.Comparison
{
    public static class CustomTypeComparerExtensions
    {
        public static void AddDateTimeComparer(
            this List<BaseTypeComparer> customComparers)
        {
            customComparers.Add(new DateTimeComparer(RootComparerFactory.GetRootComparer()));
        }
    }
}
