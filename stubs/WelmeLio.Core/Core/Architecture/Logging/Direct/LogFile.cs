// Replacement for the framework's log file (WelmeLio.Core); called members only.
using System;
using System.IO;
using System.Text;

namespace WelmeLio.Core.Architecture.Logging.Direct
{
    /// <summary>A text file of log lines, "Log.txt" in the directory given, appended to.</summary>
    public class LogFile
    {
        private readonly Object _lock = new Object();
        private StreamWriter _writer;

        public LogFile(String directory)
        {
            Directory.CreateDirectory(directory);
            FilePath = Path.Combine(directory, "Log.txt");
            _writer = new StreamWriter(new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), new UTF8Encoding(false)) { AutoFlush = true };
        }

        public String FilePath { get; }

        public void WriteLine(String line)
        {
            lock (_lock)
            {
                _writer?.WriteLine(line);
            }
        }

        public void Close()
        {
            lock (_lock)
            {
                _writer?.Dispose();
                _writer = null;
            }
        }
    }
}
