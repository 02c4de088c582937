/*
 * Opens one log file per target name in DirectoryPath, creating the directory when needed; each
 * target holds a writer that a lock shares between threads and that Dispose closes.
 */
using System;
using System.IO;
using System.Text;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.LoggerDescriptor
{
    /// <summary>Logs each target to "&lt;target name&gt;.log" in a directory, one time-stamped line per message.</summary>
    public class FileLoggerDescriptor : ILoggerDescriptor
    {
        private sealed class FileLogTarget : ILogTarget, IDisposable
        {
            private readonly Object _lock = new Object();
            private StreamWriter _writer;

            public FileLogTarget(String fileName, Encoding encoding)
            {
                // Append is false, so an existing log of the same name is overwritten.
                _writer = new StreamWriter(fileName, false, encoding);
            }

            public void WriteLine(String message)
            {
                lock (_lock)
                {
                    // Writes local time to the second, a tab, then the message; after Dispose,
                    // lines are dropped.
                    _writer?.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + message);
                }
            }

            public void Dispose()
            {
                lock (_lock)
                {
                    _writer?.Dispose();
                    // Clearing the writer under the lock makes later WriteLine and Dispose calls
                    // do nothing.
                    _writer = null;
                }
            }
        }

        public FileLoggerDescriptor(Guid? loggerID, String directoryPath, Encoding encoding)
        {
            LoggerID = loggerID;
            DirectoryPath = directoryPath;
            Encoding = encoding;
        }

        public Guid? LoggerID { get; }

        public String DirectoryPath { get; }

        public Encoding Encoding { get; }

        public ILogTarget CreateLogTarget(String targetName)
        {
            Directory.CreateDirectory(DirectoryPath);
            // The target name is used as given, so target "orders" logs to orders.log in
            // DirectoryPath.
            return new FileLogTarget(Path.Combine(DirectoryPath, targetName + ".log"), Encoding);
        }
    }
}
