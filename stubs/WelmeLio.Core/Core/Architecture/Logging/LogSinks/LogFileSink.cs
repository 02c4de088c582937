// Replacement for the framework's file log sink (WelmeLio.Core); called members only.
using System;
using System.Text;
using WelmeLio.Core.Architecture.Logging.Components;
using WelmeLio.Core.Architecture.Logging.Direct;

namespace WelmeLio.Core.Architecture.Logging.LogSinks
{
    /// <summary>Writes the messages of the given types to a log file, with the details asked for.</summary>
    public class LogFileSink : ILogSink
    {
        private readonly MessageType _types;
        private readonly AdditionalInfo _info;
        private readonly LogFile _logFile;

        public LogFileSink(MessageType types, AdditionalInfo info, LogFile logFile)
        {
            _types = types;
            _info = info;
            _logFile = logFile;
        }

        public void Write(MessageType type, String category, String source, String message, Exception error)
        {
            if ((_types & type) == 0)
            {
                return;
            }
            StringBuilder line = new StringBuilder();
            line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append('\t').Append(type);
            if ((_info & AdditionalInfo.Arguments) != 0)
            {
                line.Append('\t').Append(category).Append('\t').Append(source);
            }
            line.Append('\t').Append(message);
            if (error != null && (_info & AdditionalInfo.Stacktrace) != 0)
            {
                line.AppendLine().Append(error);
            }
            _logFile.WriteLine(line.ToString());
        }

        public void Dispose()
        {
        }
    }
}
