/*
 * Serves fixed bodies over HTTP on a loopback port from a background thread, stamping every reply
 * with the Date field so tests control the game's server clock. The constructor finds a free port
 * with a short-lived TcpListener, starts the HttpListener and launches the serving thread. Use
 * then exports the URLs through environment variables, and Dispose closes the listener, which ends
 * the serving loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace OneLine.Tests
{
    /// <summary>The time and recommend servers on a free localhost port: each reply carries Date and the body of its path.</summary>
    public sealed class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public DateTime Date = new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// "/servertime" answers 200 with an empty body, because only its Date header is read;
        /// tests add further paths.
        /// </summary>
        public readonly Dictionary<string, string> Files = new Dictionary<string, string> { ["/servertime"] = "" };
        public readonly string Url;

        public LocalServer()
        {
            // Port 0 makes the system pick a free port, which is read and released so the
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Seconds since the Unix epoch, with a fraction whenever Date has sub-second parts.
        /// </summary>
        public double UnixTime => (Date - DateTime.UnixEpoch).TotalSeconds;

        /// <summary>Points the game's settings at this server.</summary>
        public void Use()
        {
            Environment.SetEnvironmentVariable("ONELINE_SERVERTIME_URL", Url + "servertime");
            Environment.SetEnvironmentVariable("ONELINE_RECOMMEND_URL", Url + "recommend.json");
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    var context = listener.GetContext();
                    var found = Files.TryGetValue(context.Request.Url.AbsolutePath, out var body);
                    // Unknown paths get 404 with an empty body but still carry the Date header.
                    context.Response.StatusCode = found ? 200 : 404;
                    // "R" is the RFC 1123 format used by HTTP Date headers.
                    context.Response.Headers["Date"] = Date.ToString("R");
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body ?? ""));
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // closed
            }
        }

        public void Dispose() => listener.Close();

        /// <summary>What the game printed while the action ran.</summary>
        public static string Output(Action action)
        {
            // The previous writer is restored in finally, so console output is returned to it even
            // when the action throws.
            var previous = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(previous);
            }
            return writer.ToString();
        }
    }
}
