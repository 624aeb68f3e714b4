using System;
using KellermanSoftware.CompareNetObjects;
using KellermanSoftware.CompareNetObjects.TypeComparers;

namespace Solribex.Testing.Comparison
{
    /// <summary>
    /// DateTimes count as equal when within Config.MaxMillisecondsDateDifference after conversion
    /// to UTC.
    /// </summary>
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
            var result1 = (DateTime)parms.Object1;
            var result2 = (DateTime)parms.Object2;

            // UTC conversion keeps the same instant in different kinds from showing as a
            // difference.
            if (Math.Abs((result1.ToUniversalTime() - result2.ToUniversalTime()).TotalMilliseconds) > parms.Config.MaxMillisecondsDateDifference)
                AddDifference(parms);
        }
    }
}
