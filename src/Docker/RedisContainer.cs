/*
 * A Redis test container from the redis image, with port 6379 published on the same host port; it
 * counts as started once a TCP connection to localhost:6379 succeeds within 45 seconds.
 */
using System.Threading;
using System.Threading.Tasks;
using Ductus.FluentDocker.Builders;

namespace Solribex.Testing.Docker
{
    public class RedisContainer: BaseContainer
    {
        /// <summary>
        /// 45000 ms covers all connection attempts together.
        /// </summary>
        private const int DefaultListeningTimeout = 45000;
        private const int DefaultPort = 6379;
        private const string ImageName = "redis";

        public RedisContainer() 
            : base(CreateRedisBuilder())
        {
        }

        private static ContainerBuilder CreateRedisBuilder()
        {
            return new Builder()
                .UseHost()
                .UseNative()
                .UseContainer()
                .UseImage(ImageName)
                .ExposePort(DefaultPort, DefaultPort);
        }

        #region Base overrides

        public override void WaitStartup()
        {
            WaitListening("localhost", DefaultPort, DefaultListeningTimeout);
        }

        public override Task WaitStartupAsync(CancellationToken cancellationToken)
        {
            return WaitListeningAsync("localhost", DefaultPort, DefaultListeningTimeout, cancellationToken);
        }

        #endregion
    }
}
