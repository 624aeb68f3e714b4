using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using KellermanSoftware.CompareNetObjects;

namespace Solribex.Testing.Comparison
{
    public static class CustomTypeComparerExtensions
    {
        /// <summary>
        /// Adds the tolerant DateTime rule to a comparer list, such as a config's custom comparers.
        /// </summary>
        public static void AddDateTimeComparer(
            this List<KellermanSoftware.CompareNetObjects.TypeComparers.BaseTypeComparer> customComparers)
        {
            customComparers.Add(new DateTimeComparer(RootComparerFactory.GetRootComparer()));
        }
    }
}
