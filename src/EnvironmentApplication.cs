/*
 * Locates programs by running the where command without a shell and reading its exit code or the
 * first line of its output. A Win32Exception from starting the process is rethrown as
 * ApplicationNotFoundException naming where, not the program being searched for. Each call starts,
 * waits for and disposes its own process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Solribex.Testing
{
    public static class EnvironmentApplication
    {
        public static bool Exists(string exeName)
        {
            Process process = null;

            try
            {
                process = new Process();
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = "where";
                process.StartInfo.Arguments = exeName;

                process.Start();
                process.WaitForExit();

                // where exits with 0 when it finds at least one match.
                return process.ExitCode == 0;
            }
            catch (Win32Exception ex)
            {
                throw new ApplicationNotFoundException("where", ex);
            }
            finally
            {
                process?.Dispose();
                process = null;
            }
        }

        public static string GetFullPath(string exeName)
        {
            Process process = null;

            try
            {
                process = new Process();
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = "where";
                process.StartInfo.Arguments = exeName;
                process.StartInfo.RedirectStandardOutput = true;

                process.Start();

                // Output is read to the end before WaitForExit, so the child process cannot block
                // on a full output pipe while this call waits for it to exit.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                if (process.ExitCode != 0)
                    return null;

                // Only the first match is returned: output holding lines A and B gives A; output
                // with no newline makes IndexOf return -1 and Substring throw.
                return output.Substring(0, output.IndexOf(Environment.NewLine, StringComparison.Ordinal));
            }
            catch (Win32Exception ex)
            {
                throw new ApplicationNotFoundException("where", ex);
            }
            finally
            {
                process?.Dispose();
                process = null;
            }
        }
    }
}
