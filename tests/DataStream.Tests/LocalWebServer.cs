/*
 * A small HTTP server for tests that answers GET requests on a free loopback port with pages from
 * a dictionary keyed by URL path. The constructor picks the port, starts the listener and runs the
 * serve loop on a background task. Dispose closes the listener, which also ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace DataStream.Tests
{
    /// <summary>Serves fixed pages from an HttpListener on 127.0.0.1 (a path not given answers 404).</summary>
    internal sealed class LocalWebServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<String, String> _pages;

        public LocalWebServer(Dictionary<String, String> pages)
        {
            _pages = pages;
            // Binding a TcpListener to port 0 makes the system choose a free port. The probe is
            // stopped before HttpListener takes the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Int32 port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            Task.Run(Serve);
        }

        public String BaseUrl { get; }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Once Dispose has closed the listener, this call throws, and the loop ends
                    // quietly.
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                // Only the path is looked up, so "/a?x=1" matches the key "/a".
                if (_pages.TryGetValue(context.Request.Url.AbsolutePath, out String page))
                {
                    Byte[] body = Encoding.UTF8.GetBytes(page);
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                // Closing the response sends it. This happens for 404 answers too.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
