/*
 * A CompareNetObjects comparer for pairs of DateTime values that records a difference only when
 * the two values, both converted to UTC, are further apart than the configured
 * MaxMillisecondsDateDifference.
 */
using System;
using KellermanSoftware.CompareNetObjects;
using KellermanSoftware.CompareNetObjects.TypeComparers;

namespace Solribex.Testing.Comparison
{
    public class DateTimeComparer : BaseTypeComparer
    {
        public DateTimeComparer(RootComparer rootComparer) : base(rootComparer)
        {
        }

        public override bool IsTypeMatch(Type type1, Type type2)
        {
            return TypeHelper.IsDateTime(type1) && TypeHelper.IsDateTime(type2);
        }
        
        public override void CompareType(CompareParms parms)
        {
            var date1 = (DateTime)parms.Object1;
            var date2 = (DateTime)parms.Object2;

            // Both sides are converted to UTC first, so a Local value and a Utc value for the same
            // instant compare equal; with a limit of 1000, values 1500 ms apart add a difference
            // and values 800 ms apart do not.
            if (Math.Abs((date1.ToUniversalTime() - date2.ToUniversalTime()).TotalMilliseconds) > parms.Config.MaxMillisecondsDateDifference)
                AddDifference(parms);
        }
    }
}
