using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Ductus.FluentDocker.Builders;
using Ductus.FluentDocker.Services;

namespace Solribex.Testing.Docker
{
    /// <summary>
    /// Builds a container from a FluentDocker builder and waits until it accepts connections.
    /// </summary>
    public abstract class BaseContainer
    {
        private readonly ContainerBuilder builder;
        /// <summary>
        /// Not read or written by the shown code.
        /// </summary>
        private int disposeCount;

        protected BaseContainer(
            ContainerBuilder builder)
        {
            this.builder = builder;
        }

        /// <summary>
        /// The caller owns the returned container and disposes it to stop it.
        /// </summary>
        public virtual IDisposable Start()
        {
            var container = builder.Build();
            try
            {
                container = container.Start();
                return container;
            }
            catch
            {
                container?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Runs synchronously; failures and cancellation come back in the returned task rather than
        /// being thrown.
        /// </summary>
        public virtual Task<IDisposable> StartAsync(
            CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return Task.FromCanceled<IDisposable>(cancellationToken);

            var container = builder.Build();
            try
            {
                container.Start();
                return Task.FromResult((IDisposable)container);
            }
            catch (Exception ex)
            {
                container?.Dispose();
                return Task.FromException<IDisposable>(ex);
            }
        }

        public abstract void WaitStartup();

        public Task WaitStartupAsync()
        {
            return WaitStartupAsync(CancellationToken.None);
        }

        /// <summary>
        /// Runs WaitStartup on the calling thread and wraps its outcome in a completed task.
        /// </summary>
        public virtual Task WaitStartupAsync(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return Task.FromCanceled(cancellationToken);

            try
            {
                WaitStartup();
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }

        #region Helpers

        /// <summary>
        /// Makes one connection attempt bounded by milliseconds rather than retrying.
        /// </summary>
        protected static void WaitListening(
            string host,
            int port,
            int milliseconds)
        {
            var connectionAttempt = new TcpClient();
            var connectionEstablished = connectionAttempt.ConnectAsync(host, port).Wait(milliseconds);
            var connected = connectionAttempt.Connected;

            connectionAttempt.Dispose();

            // Not being connected is checked first, so a timeout also surfaces as
            // InvalidOperationException.
            if (!connected)
                throw new InvalidOperationException($"Could not connect to {host}:{port}");

            if (!connectionEstablished)
                throw new TimeoutException($"{host} unreachable for {milliseconds} milliseconds");
        }

        protected static async Task WaitListeningAsync(
            string host,
            int port,
            int milliseconds,
            CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The delay also ends on cancellation, which is rethrown once the client is disposed.
            var timeoutTask = Task.Delay(milliseconds, cancellationToken);

            var client = new TcpClient();
            var connectTask = client.ConnectAsync(host, port);
            var firstTask = await Task.WhenAny(connectTask, timeoutTask).ConfigureAwait(false);

            var connected = client.Connected;
            client.Dispose();

            cancellationToken.ThrowIfCancellationRequested();

            if(!connected)
                throw new InvalidOperationException($"Could not connect to {host}:{port}");

            // Compares task Ids to tell whether the connect or the timeout finished first.
            if (firstTask.Id != connectTask.Id)
                throw new TimeoutException($"{host} unreachable for {milliseconds} milliseconds");
        }

        #endregion
    }
}
