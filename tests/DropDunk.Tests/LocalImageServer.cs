/*
 * A tiny HTTP server for tests: it listens on a fixed localhost port, answers every request with
 * the same embedded PNG and counts the requests. The constructor starts the listener and runs the
 * serve loop on the thread pool. Dispose closes the listener, which ends the loop.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace DropDunk.Tests
{
    /// <summary>Serves a PNG at every path of http://localhost:8765/, where the configs point their image URLs.</summary>
    public sealed class LocalImageServer : IDisposable
    {
        private static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAYAAAC56t6BAAAAEUlEQVR42mNk+M/AwMDAxAADAA8HAQGlGZ5jAAAAAElFTkSuQmCC");

        private readonly HttpListener listener = new HttpListener();

        public LocalImageServer()
        {
            listener.Prefixes.Add("http://localhost:8765/");
            listener.Start();
            Task.Run(Serve);
        }

        public int Requests { get; private set; }

        /// <summary>
        /// Handles one request at a time. When the listener is closed, the pending GetContextAsync
        /// throws, and the catch ends the loop.
        /// </summary>
        private async Task Serve()
        {
            while (listener.IsListening)
            {
                try
                {
                    var context = await listener.GetContextAsync();
                    // Incremented on the serving task, not on the caller's thread.
                    Requests++;
                    context.Response.ContentType = "image/png";
                    await context.Response.OutputStream.WriteAsync(Png, 0, Png.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        public void Dispose() => listener.Close();
    }
}
