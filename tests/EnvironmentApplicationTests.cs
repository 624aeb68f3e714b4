/*
 * Checks EnvironmentApplication's lookup of programs on PATH against the shell's own answer. It
 * also checks the error raised when the lookup tool itself can't be run. These tests change the
 * process-wide PATH, so they join SerialCollection.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Xunit;

namespace Solribex.Testing.Tests
{
    /// <summary>
    /// Tests that change PATH or publish fixed ports run one at a time, apart from the others.
    /// </summary>
    [CollectionDefinition(nameof(SerialCollection), DisableParallelization = true)]
    public class SerialCollection
    {
    }

    [Collection(nameof(SerialCollection))]
    public class EnvironmentApplicationTests
    {
        /// <summary>
        /// A name not expected to resolve on any PATH, used for the negative cases.
        /// </summary>
        private const string Nowhere = "no-such-tool-anywhere";

        [Fact]
        public void ExistsFindsToolsOnThePath()
        {
            Assert.True(EnvironmentApplication.Exists("sh"));
            Assert.False(EnvironmentApplication.Exists(Nowhere));
        }

        [Fact]
        public void GetFullPathGivesTheFileTheShellRuns()
        {
            // command -v prints the path the shell would run for sh, which is the reference
            // GetFullPath must match.
            var shell = Process.Start(new ProcessStartInfo("sh", "-c \"command -v sh\"") { RedirectStandardOutput = true });
            var expected = shell.StandardOutput.ReadToEnd().Trim();
            shell.WaitForExit();

            Assert.Equal(expected, EnvironmentApplication.GetFullPath("sh"));
            Assert.Null(EnvironmentApplication.GetFullPath(Nowhere));
        }

        [Fact]
        public void MissingWhereToolIsReported()
        {
            var path = Environment.GetEnvironmentVariable("PATH");
            // With PATH pointing nowhere, the 'where' tool that EnvironmentApplication runs can't
            // be found. Both calls then throw instead of returning false or null.
            Environment.SetEnvironmentVariable("PATH", "/nonexistent");
            try
            {
                foreach (var lookup in new Action[] { () => EnvironmentApplication.Exists("sh"), () => EnvironmentApplication.GetFullPath("sh") })
                {
                    var ex = Assert.Throws<ApplicationNotFoundException>(lookup);
                    Assert.Equal("The application 'where' was not found", ex.Message);
                    // Process.Start reports a missing executable with Win32Exception, which is
                    // kept as the inner exception.
                    Assert.IsType<Win32Exception>(ex.InnerException);
                }
            }
            finally
            {
                // PATH is process-wide, so it is restored even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
