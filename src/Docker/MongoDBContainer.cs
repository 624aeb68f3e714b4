/*
 * A MongoDB test container from the mongo image, with port 27017 published on the same host port.
 * It counts as started once a TCP connection to localhost:27017 succeeds within 45 seconds. The
 * fast-startup option replaces the container command with a mongod run.
 */
using System.Threading;
using System.Threading.Tasks;
using Ductus.FluentDocker.Builders;

namespace Solribex.Testing.Docker
{
    public class MongoDBContainer : BaseContainer
    {
        /// <summary>
        /// 45000 ms, or 45 seconds, is the budget for all connection attempts together, not a
        /// timeout for each attempt.
        /// </summary>
        private const int DefaultListeningTimeout = 45000;
        private const int DefaultPort = 27017;
        private const string ImageName = "mongo";

        public MongoDBContainer(bool fastStartup) 
            : base(CreateMongoBuilder(fastStartup))
        {
        }

        private static ContainerBuilder CreateMongoBuilder(bool fastStartup)
        {
            var builder = new Builder()
                .UseHost()
                .UseNative()
                .UseContainer()
                .UseImage(ImageName)
                .ExposePort(DefaultPort, DefaultPort);

            // Fast startup runs the mongod server with the flags "--smallfiles" and "--nojournal".
            if (fastStartup)
                builder = builder.Command("mongod", "--smallfiles", "--nojournal");

            return builder;
        }

        #region Base overrides

        public override void WaitStartup()
        {
            // Only a listening port is checked; the sync and async paths use the same host, port
            // and budget.
            WaitListening("localhost", DefaultPort, DefaultListeningTimeout);
        }

        public override Task WaitStartupAsync(CancellationToken cancellationToken)
        {
            return WaitListeningAsync("localhost", DefaultPort, DefaultListeningTimeout, cancellationToken);
        }

        #endregion
    }
}
