/*
 * Starts a local blob emulator for the lifetime of this object. It picks a free loopback port and
 * gives the emulator a fresh temporary data folder. The constructor blocks until that port accepts
 * connections and then exposes a connection string for it. Dispose kills the process tree and
 * deletes the folder, ignoring the errors it expects when the process is already gone or files are
 * still held.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>
    /// An Azurite blob service on 127.0.0.1 (npm package azurite: "azurite-blob" on the PATH or
    /// in node_modules/.bin of the repository), started for the tests that need it.
    /// </summary>
    public sealed class AzuriteServer : IDisposable
    {
        // Azurite's documented development account.
        private const String AccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        /// <summary>
        /// The emulator process is started in the constructor and killed in Dispose.
        /// </summary>
        private readonly Process _process;
        /// <summary>
        /// Per-instance data folder, passed to the emulator with --location and deleted in Dispose.
        /// </summary>
        private readonly String _location;

        public AzuriteServer()
        {
            Int32 port = FreePort();
            _location = Path.Combine(Path.GetTempPath(), "ds-azurite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_location);
            // Binds only to loopback on the chosen port. --silent limits the emulator's own
            // output.
            ProcessStartInfo start = new ProcessStartInfo(FindExecutable(), $"--blobHost 127.0.0.1 --blobPort {port} --location \"{_location}\" --silent --skipApiVersionCheck --loose")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            _process = Process.Start(start);
            // The handlers discard the lines, but reading must start so the redirected pipes are
            // drained and the child is not blocked on a full buffer.
            _process.OutputDataReceived += (s, e) => { };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // The constructor returns only once the port answers, so callers can use
            // ConnectionString immediately.
            WaitForPort(port);
            // Uses the emulator's development account name, with the blob endpoint on the chosen
            // port over plain http.
            ConnectionString = $"DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey={AccountKey};BlobEndpoint=http://127.0.0.1:{port}/devstoreaccount1;";
        }

        public String ConnectionString { get; }

        public void Dispose()
        {
            try
            {
                // Kill(true) ends the whole tree, which matters where a .cmd launcher starts a
                // child process. An already exited process throws InvalidOperationException, which
                // is ignored.
                _process.Kill(true);
                _process.WaitForExit(5000);
            }
            catch (InvalidOperationException)
            {
            }
            try
            {
                // Files still held open make the delete throw IOException, which is ignored so
                // Dispose itself does not fail.
                Directory.Delete(_location, true);
            }
            catch (IOException)
            {
            }
        }

        private static String FindExecutable()
        {
            // On Windows the package's launcher is a .cmd file.
            String name = OperatingSystem.IsWindows() ? "azurite-blob.cmd" : "azurite-blob";
            // Walks up from the test output folder to the root of the drive, so node_modules
            // anywhere above the build output is found before PATH is tried.
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                String local = Path.Combine(dir.FullName, "node_modules", ".bin", name);
                if (File.Exists(local))
                {
                    return local;
                }
            }
            // PATH is searched only when no local install is found. A missing PATH variable gives
            // no entries instead of a null error.
            foreach (String path in (Environment.GetEnvironmentVariable("PATH") ?? String.Empty).Split(Path.PathSeparator))
            {
                String candidate = Path.Combine(path, name);
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }
            throw new FileNotFoundException("Azurite (npm package azurite) is not installed: azurite-blob was not found");
        }

        private static Int32 FreePort()
        {
            // Port 0 lets the operating system choose a free port. The listener is stopped
            // straight away so the emulator can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Int32 port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void WaitForPort(Int32 port)
        {
            // Up to 150 tries with 200 ms pauses, roughly 30 seconds plus connect time.
            for (Int32 i = 0; i < 150; i++)
            {
                // Checked on every try, so a crash at start fails fast instead of waiting out the
                // timeout.
                if (_process.HasExited)
                {
                    throw new InvalidOperationException("Azurite stopped at start");
                }
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            throw new TimeoutException("Azurite did not start");
        }
    }
}
