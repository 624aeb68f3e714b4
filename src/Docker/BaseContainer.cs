/*
 * Base for test containers built with FluentDocker: Start or StartAsync turns the builder supplied
 * by a subclass into a running container, and the subclass's WaitStartup decides when the service
 * inside is ready. The caller owns the returned IDisposable; if starting fails, the built
 * container is disposed before the error surfaces. The async variants do their work synchronously
 * and return completed, faulted or canceled tasks. WaitListening and WaitListeningAsync give
 * subclasses a readiness check that polls a TCP port until it accepts a connection or a time
 * budget runs out.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Ductus.FluentDocker.Builders;
using Ductus.FluentDocker.Services;

namespace Solribex.Testing.Docker
{
    public abstract class BaseContainer
    {
        /// <summary>
        /// Kept for the object's whole life; each Start call builds a new container from it.
        /// </summary>
        private readonly ContainerBuilder builder;
        private int disposeCount;

        protected BaseContainer(
            ContainerBuilder builder)
        {
            this.builder = builder;
        }

        public virtual IDisposable Start()
        {
            var container = builder.Build();
            try
            {
                // The service returned by Start replaces the built one, so the caller receives,
                // and later disposes, whatever Start hands back.
                container = container.Start();
                return container;
            }
            catch
            {
                // Disposing here stops a container that was built but failed to start from
                // outliving the call; throw; then rethrows with the original stack.
                container?.Dispose();
                throw;
            }
        }

        public virtual Task<IDisposable> StartAsync(
            CancellationToken cancellationToken)
        {
            // A token that is already canceled yields a canceled task before any container is
            // built; the token is not checked again, and the start runs synchronously on the
            // calling thread.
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
                // Failures are returned as a faulted task rather than thrown, so they surface when
                // the task is awaited.
                return Task.FromException<IDisposable>(ex);
            }
        }

        /// <summary>
        /// Must block until the service in the container is ready, or throw; WaitStartupAsync calls
        /// it unless a subclass overrides that method too.
        /// </summary>
        public abstract void WaitStartup();

        public Task WaitStartupAsync()
        {
            return WaitStartupAsync(CancellationToken.None);
        }

        public virtual Task WaitStartupAsync(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return Task.FromCanceled(cancellationToken);

            try
            {
                // Runs the blocking wait on the calling thread, so the returned task is already
                // complete when the caller receives it.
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
        /// Retries a refused connection until it succeeds or milliseconds have passed.
        /// </summary>
        protected static void WaitListening(
            string host,
            int port,
            int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            bool connectionEstablished, connected;
            do
            {
                using (var connectionAttempt = new TcpClient())
                {
                    try
                    {
                        // Each attempt waits only for the time left in the budget: with
                        // milliseconds = 45000 and 30000 already elapsed, Wait gets 15000, and
                        // once the budget is spent Math.Max clamps the wait to 0.
                        connectionEstablished = connectionAttempt.ConnectAsync(host, port).Wait(Math.Max(0, milliseconds - (int)clock.ElapsedMilliseconds));
                    }
                    catch (AggregateException ex) when (ex.InnerException is SocketException)
                    {
                        // Refused while the service is not yet listening.
                        connectionEstablished = false;
                        // The pause keeps refused attempts from spinning; exceptions that do not
                        // wrap a SocketException are not caught and leave the method.
                        Thread.Sleep(100);
                    }
                    // Connected is read before the client is disposed, and only Connected ends the
                    // loop; connectionEstablished only decides which exception is thrown.
                    connected = connectionAttempt.Connected;
                }
            } while (!connected && clock.ElapsedMilliseconds < milliseconds);

            // When no attempt connected within the budget, the result is
            // InvalidOperationException, whether the last attempt was refused or timed out.
            if (!connected)
                throw new InvalidOperationException($"Could not connect to {host}:{port}");

            // Reached only when the socket reports Connected although the bounded Wait returned
            // false.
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

            // Every attempt shares one delay task, so the budget covers the whole loop; canceling
            // the token also completes that task, which ends the loop.
            var timeoutTask = Task.Delay(milliseconds, cancellationToken);

            Task connectTask, firstTask;
            bool connected;
            do
            {
                var client = new TcpClient();
                connectTask = client.ConnectAsync(host, port);
                // WhenAny returns whichever task finishes first and does not throw when the
                // connect faults or the delay is canceled.
                firstTask = await Task.WhenAny(connectTask, timeoutTask).ConfigureAwait(false);

                // If the delay finished first, the connect may still be pending when the client is
                // disposed.
                connected = client.Connected;
                client.Dispose();

                // Refused while the service is not yet listening: try again shortly.
                if (!connected && firstTask == connectTask)
                    await Task.WhenAny(Task.Delay(100), timeoutTask).ConfigureAwait(false);
            } while (!connected && !timeoutTask.IsCompleted);

            // A cancellation that ended the loop surfaces here as OperationCanceledException,
            // before the connection checks run.
            cancellationToken.ThrowIfCancellationRequested();

            if(!connected)
                throw new InvalidOperationException($"Could not connect to {host}:{port}");

            // Reached only when Connected is true even though the delay task finished first.
            if (firstTask.Id != connectTask.Id)
                throw new TimeoutException($"{host} unreachable for {milliseconds} milliseconds");
        }

        #endregion
    }
}
