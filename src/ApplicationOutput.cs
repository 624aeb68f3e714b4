/*
 * A value type holding a program's standard output, standard error and exit code; the one-argument
 * constructor sets Error to null and ExitCode to 0.
 */
namespace Solribex.Testing
{
    public struct ApplicationOutput
    {
        public string Output { get; set; }
        public string Error { get; set; }
        public int ExitCode { get; set; }

        public ApplicationOutput(string output)
        {
            Output = output;
            Error = null;
            ExitCode = 0;
        }

        public ApplicationOutput(string output, string error, int exitCode)
        {
            Output = output;
            Error = error;
            ExitCode = exitCode;
        }
    }
}
