/*
 * Checks that InfiniteProducer's endless sequences start where told, repeat for equal arguments
 * and keep to their ranges. Each test takes only a finite prefix.
 */
using System.Linq;
using Solribex.Testing.DataGeneration;
using Xunit;

namespace Solribex.Testing.Tests
{
    public class DataGenerationTests
    {
        [Fact]
        public void IncrementalSequencesCountFromTheStartAndBytesWrap()
        {
            // A byte sequence started at 254 runs 254 and 255, then wraps to 0 and 1.
            Assert.Equal(new byte[] { 254, 255, 0, 1 }, InfiniteProducer.IncrementalUInt8(254).Take(4));
            Assert.Equal(new[] { 5, 6, 7 }, InfiniteProducer.IncrementalInt32(5).Take(3));
            Assert.Equal(new[] { 5L, 6L, 7L }, InfiniteProducer.IncrementalInt64(5L).Take(3));
        }

        [Fact]
        public void IpsumSequencesRepeatAndWordsAreBare()
        {
            Assert.All(InfiniteProducer.IpsumSentence().Take(3), s => Assert.Equal(InfiniteProducer.Ipsum, s));

            var words = InfiniteProducer.IpsumWord(42).Take(300).ToList();
            // Two sequences built with the same argument 42 give the same 300 words.
            Assert.Equal(words, InfiniteProducer.IpsumWord(42).Take(300));
            Assert.All(words, w => Assert.Matches("^[A-Za-z]+$", w));
        }

        [Fact]
        public void RandomInt32RepeatsForASeedAndExcludesMax()
        {
            var numbers = InfiniteProducer.RandomInt32(1, 3, 7).Take(300).ToList();
            Assert.Equal(numbers, InfiniteProducer.RandomInt32(1, 3, 7).Take(300));
            // 300 draws with bounds 1 and 3 give only 1 and 2, so the upper bound is never
            // produced.
            Assert.Equal(new[] { 1, 2 }, numbers.Distinct().OrderBy(n => n));
        }
    }
}
