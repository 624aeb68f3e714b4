/*
 * Endless sequence factories for test data: counters, a repeated constant, and seeded random
 * integers or words drawn from a fixed Latin text. Each method is a lazy iterator, or forwards to
 * one, and never ends on its own, so callers must bound it, for example with Take, before
 * materializing it. The overloads without a seed use Environment.TickCount, so two calls in the
 * same tick yield the same sequence.
 */
using System;
using System.Collections.Generic;

namespace Solribex.Testing.DataGeneration
{
    public static class InfiniteProducer
    {
        public const string Ipsum = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. In mollis orci sed ornare vehicula. Phasellus malesuada elit vestibulum ligula dictum fermentum. Interdum et malesuada fames ac ante ipsum primis in faucibus. Aenean est magna, luctus eu felis at, vulputate luctus turpis. In hac habitasse platea dictumst. Donec dui dui, rutrum non placerat et, vehicula ut felis. Curabitur mattis consectetur quam, quis tincidunt massa tincidunt id. Duis non elit sed quam tincidunt pellentesque sed non ante. Vestibulum fringilla sed dolor vel dignissim. Sed orci risus, tristique id sapien quis, hendrerit fermentum nunc. Proin commodo, odio eu volutpat tristique, nunc quam varius dolor, at fringilla tellus erat sed lectus. Sed interdum aliquam lectus, vitae molestie magna eleifend ut. Nulla id imperdiet magna, nec consequat leo.";

        public static IEnumerable<byte> IncrementalUInt8(byte start = 0)
        {
            // The counters keep going past the end of their type's range; in the default unchecked
            // context a byte goes from 255 to 0 and an int goes from int.MaxValue to int.MinValue.
            while (true)
                yield return start++;
        }

        public static IEnumerable<int> IncrementalInt32(int start = 0)
        {
            while (true)
                yield return start++;
        }

        public static IEnumerable<long> IncrementalInt64(long start = 0L)
        {
            while (true)
                yield return start++;
        }

        public static IEnumerable<string> IpsumSentence()
        {
            while (true)
                yield return Ipsum;
        }

        public static IEnumerable<string> IpsumWord()
        {
            return IpsumWord(Environment.TickCount);
        }

        public static IEnumerable<string> IpsumWord(int seed)
        {
            var rnd = new Random(seed);
            // Splitting on space, period and comma with empty entries removed leaves bare words,
            // so "elit." yields "elit" and no empty strings appear.
            var words = Ipsum.Split(new[] {' ', '.', ','}, StringSplitOptions.RemoveEmptyEntries);

            while (true)
            {
                // The upper bound of Random.Next is exclusive, so every index from 0 to
                // words.Length - 1 can be drawn.
                var i = rnd.Next(0, words.Length);
                yield return words[i];
            }
        }

        public static IEnumerable<int> FixedInt32(int number)
        {
            while (true)
                yield return number;
        }

        public static IEnumerable<int> RandomInt32(int min, int max)
        {
            return RandomInt32(min, max, Environment.TickCount);
        }

        /// <summary>
        /// Random.Next excludes max, so RandomInt32(1, 3, s) yields only 1 and 2; a min greater
        /// than max throws ArgumentOutOfRangeException, but only once enumeration starts, because
        /// the body is an iterator.
        /// </summary>
        public static IEnumerable<int> RandomInt32(int min, int max, int seed)
        {
            var rnd = new Random(seed);

            while (true)
                yield return rnd.Next(min, max);
        }
    }
}
