/*
 * A PostgreSQL test container, optionally from a PostGIS image, with port 5432 published on the
 * same host port. Readiness is judged by opening a real Npgsql connection with the
 * ConnectionString constant, retried every 250 ms for a fixed number of tries, twice as many for
 * PostGIS. Each WaitStartup call creates and disposes its own connection, and the last open
 * failure travels as the inner exception of the TimeoutException.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Ductus.FluentDocker.Builders;
using Npgsql;

namespace Solribex.Testing.Docker
{
    public class PostgreSqlContainer : BaseContainer
    {
        /// <summary>
        /// Host and port match the published 5432 mapping; with Pooling=false, Npgsql opens a
        /// physical connection on each Open instead of taking one from a pool.
        /// </summary>
        public const string ConnectionString = "User ID=postgres;Password=postgres;Host=localhost;Port=5432;Database=postgres;Pooling=false;Minimum Pool Size=5;Maximum Pool Size=100;";

        /// <summary>
        /// Kept so the wait can allow more tries for the PostGIS image.
        /// </summary>
        private readonly bool usePostGIS;

        public PostgreSqlContainer(bool usePostGIS = false) 
            : base(CreatePostgresBuilder(usePostGIS))
        {
            this.usePostGIS = usePostGIS;
        }

        private static ContainerBuilder CreatePostgresBuilder(bool usePostGIS)
        {
            var image = usePostGIS ? "mdillon/postgis" : "postgres";

            return new Builder()
                .UseHost()
                .UseNative()
                .UseContainer()
                .UseImage(image)
                .ExposePort(5432, 5432);
        }

        #region Base overrides

        public override void WaitStartup()
        {
            using (var cnx = new NpgsqlConnection(ConnectionString))
            {
                WaitPostgresStartup(cnx, usePostGIS);
            }
        }

        public override async Task WaitStartupAsync(CancellationToken cancellationToken)
        {
            using (var cnx = new NpgsqlConnection(ConnectionString))
            {
                await WaitPostgresStartupAsync(cnx, usePostGIS, cancellationToken).ConfigureAwait(false);
            }
        }

        #endregion

        #region Helpers

        private static void WaitPostgresStartup(NpgsqlConnection cnx, bool usePostGIS)
        {
            // The number of tries bounds the wait, not a clock: a sleep follows each failure
            // except the last, so 20 tries sleep 19 × 250 = 4750 ms and 40 tries sleep 9750 ms,
            // plus the time the open attempts take.
            int tries;

            if (!usePostGIS)
                tries = 20;
            else
                tries = 40;

            var clock = new Stopwatch();
            clock.Start();

            while (tries > 0)
            {
                tries--;
                try
                {
                    cnx.Open();
                    // The opened connection stays open here and is closed when the caller's using
                    // block disposes it.
                    break;
                }
                catch (Exception ex)
                {
                    // Every exception type is retried; only the last one is kept, as the inner
                    // exception, and the stopwatch reports the total time waited.
                    if (tries == 0)
                        throw new TimeoutException($"Timeout waiting for Postgres instance startup: {clock.Elapsed.ToString()}", ex);
                }
                Thread.Sleep(250);
            }
        }

        private static async Task WaitPostgresStartupAsync(NpgsqlConnection cnx, bool usePostGIS, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            int tries;

            if (!usePostGIS)
                tries = 20;
            else
                tries = 40;

            var clock = new Stopwatch();
            clock.Start();

            while (tries > 0)
            {
                tries--;
                try
                {
                    await cnx.OpenAsync().ConfigureAwait(false);
                    break;
                }
                catch(Exception ex)
                {
                    if (tries == 0)
                        throw new TimeoutException($"Timeout waiting for Postgres instance startup: {clock.Elapsed.ToString()}", ex);
                }
                // Task.Delay gets no token, so a cancellation is noticed only after the current
                // 250 ms pause and before the next try.
                await Task.Delay(250).ConfigureAwait(false);
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        #endregion
    }
}
