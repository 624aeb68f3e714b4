/*
 * Checks two CompareNetObjects extensions: a DateTime comparer that honours the configured
 * tolerance and compares instants across time zones, and the CompareParms helpers that give the
 * declared type of the member a breadcrumb names. Stamped and Holder are small shapes built only
 * for these comparisons.
 */
using System;
using KellermanSoftware.CompareNetObjects;
using Solribex.Testing.Comparison;
using Solribex.Testing.Entities;
using Xunit;

namespace Solribex.Testing.Tests
{
    public class ComparisonTests
    {
        private class Stamped
        {
            public DateTime At { get; set; }
        }

        private class Holder
        {
            /// <summary>
            /// Private, so the .count breadcrumb below checks that a non-public field is found.
            /// </summary>
            private readonly int count;

            /// <summary>
            /// Declared as object while holding a string, so the declared type and the value's type
            /// differ.
            /// </summary>
            public object Email { get; set; }
            public int Count => count;

            public Holder(int count)
            {
                this.count = count;
            }
        }

        [Fact]
        public void DateTimesWithinTheToleranceOrAtTheSameInstantAreEqual()
        {
            var logic = new CompareLogic();
            // Dates up to 1000 ms apart count as equal. In the checks below, 999 ms passes and
            // 1001 ms fails.
            logic.Config.MaxMillisecondsDateDifference = 1000;
            logic.Config.CustomComparers.AddDateTimeComparer();
            var at = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);

            Assert.True(logic.Compare(new Stamped { At = at }, new Stamped { At = at.AddMilliseconds(999) }).AreEqual);
            // A zone off UTC, so that the local time of the same instant has other ticks.
            var zone = Environment.GetEnvironmentVariable("TZ");
            // Etc/GMT-3 is three hours ahead of UTC. TimeZoneInfo caches the local zone, so the
            // cache is cleared for ToLocalTime to use the new TZ.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT-3");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // This is the same instant with Local kind and ticks three hours later. It is
                // equal only if the comparer compares instants rather than raw ticks.
                Assert.True(logic.Compare(new Stamped { At = at }, new Stamped { At = at.ToLocalTime() }).AreEqual);
            }
            finally
            {
                // Restores the old zone (a null value unsets TZ) and clears the cache again so
                // later code sees it.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
            Assert.False(logic.Compare(new Stamped { At = at }, new Stamped { At = at.AddMilliseconds(-1001) }).AreEqual);
        }

        [Fact]
        public void MetadataTypeIsTheDeclaredTypeOfThePropertyOrField()
        {
            var parms = new CompareParms
            {
                ParentObject1 = new Holder(1) { Email = "a@mail.example" },
                ParentObject2 = new User(),
                BreadCrumb = ".Email"
            };
            Assert.Equal(typeof(object), parms.GetMetadataType1());
            Assert.Equal(typeof(string), parms.GetMetadataType2());

            // Lower-case .count names the private field, whose declared int is expected.
            parms.BreadCrumb = ".count";
            Assert.Equal(typeof(int), parms.GetMetadataType1());

            // A name with no matching member gives null rather than an exception.
            parms.BreadCrumb = ".Missing";
            Assert.Null(parms.GetMetadataType1());
        }
    }
}
