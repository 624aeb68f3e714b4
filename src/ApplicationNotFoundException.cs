/*
 * An exception for a program that could not be started; its message is built from ApplicationPath
 * on every read, because the base receives a null message.
 */
using System;

namespace Solribex.Testing
{
    public class ApplicationNotFoundException : Exception
    {
        public string ApplicationPath { get; set; }

        public override string Message
        {
            get { return string.Format("The application '{0}' was not found", ApplicationPath); }
        }

        public ApplicationNotFoundException(string path, Exception inner)
            : base(null, inner)
        {
            ApplicationPath = path;
        }
    }
}
