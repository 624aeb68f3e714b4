/*
 * Runs the Redis, PostgreSQL and MongoDB Docker container helpers. Each test starts a container
 * and waits for it. After the using block ends, Accepts checks that the container's fixed port no
 * longer takes connections. Both the blocking and the Task-based Start and Wait calls are covered.
 * So are a port that opens late, a wait with nothing started, and tokens cancelled in advance.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;
using Solribex.Testing.Docker;
using Xunit;

namespace Solribex.Testing.Tests
{
    /// <summary>
    /// The fixed host ports 6379, 5432 and 27017 are reused across tests, so these tests must not
    /// run alongside each other.
    /// </summary>
    [Collection(nameof(SerialCollection))]
    public class ContainerTests
    {
        /// <summary>
        /// A refused connection surfaces as SocketException and means nothing listens on the port.
        /// </summary>
        private static bool Accepts(int port)
        {
            using var client = new TcpClient();
            try
            {
                client.Connect("localhost", port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public async Task RedisStartsWaitsAndStops()
        {
            var redis = new RedisContainer();
            using (redis.Start())
                redis.WaitStartup();
            // Disposing the value Start returned stops the container, so its port is closed again.
            Assert.False(Accepts(6379));

            redis = new RedisContainer();
            using (await redis.StartAsync(CancellationToken.None))
                await redis.WaitStartupAsync();
            Assert.False(Accepts(6379));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task PostgreSqlAnswersAQuery(bool usePostGIS)
        {
            var postgres = new PostgreSqlContainer(usePostGIS);
            using (postgres.Start())
            {
                if (usePostGIS)
                    await postgres.WaitStartupAsync();
                else
                    postgres.WaitStartup();

                using var cnx = new NpgsqlConnection(PostgreSqlContainer.ConnectionString);
                cnx.Open();
                using var cmd = new NpgsqlCommand("SELECT 1", cnx);
                // SELECT 1 yields a PostgreSQL integer, which Npgsql returns as a boxed int equal
                // to 1.
                Assert.Equal(1, cmd.ExecuteScalar());
            }
            Assert.False(Accepts(5432));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MongoDBStartsAndStops(bool fastStartup)
        {
            var mongo = new MongoDBContainer(fastStartup);
            using (mongo.Start())
                mongo.WaitStartup();
            Assert.False(Accepts(27017));
        }

        [Fact]
        public async Task WaitsForAPortThatOpensLate()
        {
            var redis = new RedisContainer();
            // The blocking wait and the async wait are tried in turn. The blocking wait runs on a
            // pool thread so the loop can await it.
            foreach (var wait in new Func<Task>[] { () => Task.Run(redis.WaitStartup), redis.WaitStartupAsync })
            {
                var listener = new TcpListener(IPAddress.Loopback, 6379);
                // Nothing listens on 6379 for the first 500 ms. The wait is expected to outlast
                // that and finish once the listener starts.
                var opening = Task.Delay(500).ContinueWith(_ => listener.Start());
                try
                {
                    await wait();
                }
                finally
                {
                    // Awaited before Stop, so a wait that fails early can't leave Start running
                    // after Stop and hold the port for the next loop.
                    await opening;
                    listener.Stop();
                }
            }
        }

        [Fact]
        public void ContainersNeverStartedFailTheirWait()
        {
            // Nothing was started, so the wait runs out its timeout and throws.
            var timeout = Assert.Throws<TimeoutException>(() => new PostgreSqlContainer().WaitStartup());
            Assert.StartsWith("Timeout waiting for Postgres instance startup", timeout.Message);
        }

        [Fact]
        public void CancelledTokensGiveCancelledTasks()
        {
            var cancelled = new CancellationToken(true);
            var redis = new RedisContainer();
            // An already-cancelled token gives a cancelled task instead of a thrown exception, and
            // no container is started.
            Assert.True(redis.StartAsync(cancelled).IsCanceled);
            Assert.True(redis.WaitStartupAsync(cancelled).IsCanceled);
            Assert.False(Accepts(6379));
        }
    }
}
